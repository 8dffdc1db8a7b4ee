/*
 * Supplies the M0S8 design-wide resources. ResourceModels builds the list of resource models for a
 * device, and GetEditorInfos builds the list of editor entries. Three conditions decide the
 * optional items, and both methods apply all three. Whether the device has DMA depends on its
 * DmaPriorities parameter. The digital device viewer depends on a command-line flag, and the
 * analog viewer depends on EnableAnalogDeviceViewer. Every other model and editor is always
 * included, in the order added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.DMA;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.Components;
using NorleNo.Device.FitLib.DesignWideResources.Directives;

using NorleNo.Framework;

using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Directives;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.FlashSecurity;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DRC;

using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.GlobalSignals;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources
{
    internal class CyM0S8ResourceFactory : CyResourceFactory
    {
        public CyM0S8ResourceFactory(NorleNoFramework fwk)
            : base(fwk)
        {
        }

        /// <summary>
        /// Each call builds a fresh list. Every model gets the same manager, and most also get the
        /// framework.
        /// </summary>
        protected override IEnumerable<CyResourceModel> ResourceModels(ICyResourceModelMgr dwrMgr)
        {
            List<CyResourceModel> resources = new List<CyResourceModel>();

            resources.Add(new CyPkChipModel(dwrMgr));
            resources.Add(new DralaZaModel(dwrMgr, Framework));
            resources.Add(new CyM0S8SystemModel(dwrMgr, Framework));
            resources.Add(CyM0S8GlobalSignalRefModel.Create(dwrMgr, Framework));
            resources.Add(new CyM0S8ClockModel(dwrMgr, Framework));
            resources.Add(new CyGlobalAnalogLocModel(dwrMgr, Framework));
            resources.Add(new CyInterruptModel(dwrMgr, Framework));
            resources.Add(new CyM0S8VRefModel(dwrMgr, Framework));
            resources.Add(new CyPkPlaceDirModel(dwrMgr));
            resources.Add(new CyHobtoPinModel(dwrMgr, Framework));
            resources.Add(new CyPkDRCModel(dwrMgr, Framework));
            resources.Add(new CyPkFlashSecurityModel(dwrMgr));
            // The DMA model exists only for devices that define DMA priorities. GetEditorInfos
            // applies the same test to its read-only DMA editor.
            if (HasDMA(dwrMgr.SelectedDevice))
            {
                resources.Add(new CyDMAModel(dwrMgr, Framework));
            }
            // The flag is read from the running application's command line on each access, so this
            // check matches the one in GetEditorInfos for a given run.
            if (DisplayDeviceViewer)
            {
                resources.Add(new CyDeviceModel(dwrMgr, Framework));
            }
            if (EnableAnalogDeviceViewer(dwrMgr.SelectedDevice))
            {
                resources.Add(new CyHobtoAnalogDeviceModel(dwrMgr));
            }

            return resources;
        }

        /// <summary>
        /// Each entry is a tuple of a name, an image and an editor creator. The list order is the
        /// order of the additions below.
        /// </summary>
        protected override IList<Tuple<string, Image, CyDwrEditorCreator>> GetEditorInfos(ICyDcDevice device)
        {
            List<Tuple<string, Image, CyDwrEditorCreator>> infos = new List<Tuple<string, Image, CyDwrEditorCreator>>();

            infos.Add(CyPinEditor.SetupInfo);

            if (DisplayDeviceViewer)
            {
                infos.Add(CyDigitalDeviceViewer.SetupInfo);
            }

            if (EnableAnalogDeviceViewer(device))
            {
                infos.Add(CyHobtoAnalogDeviceEditor.SetupInfo);
            }

            if (HasDMA(device))
            {
                // Only the read-only DMA editor is offered here.
                infos.Add(CyDMAEditor.SetupInfoReadonly);
            }
            // These five editors are added for every device, after the conditional ones.
            infos.Add(CyM0S8ClockEditor.SetupInfo);
            infos.Add(CyInterruptEditor.SetupInfo);
            infos.Add(CySystemEditor.SetupInfo);
            infos.Add(CyPlaceDirEditor.SetupInfo);
            infos.Add(CyPkFlashSecurityEditor.SetupInfo);

            return infos;
        }


        private static bool HasDMA(ICyDcDevice device)
        {
            // A null or empty DmaPriorities string counts as no DMA.
            return !String.IsNullOrEmpty(device.DeviceParams.DmaPriorities);
        }

        static bool DisplayDeviceViewer
        {
            get
            {
                // The device viewer is offered only when the application was started with
                // "-deviceviewer".
                return CyApp.GetCurrentApp().ContainsCommandLineArg("-deviceviewer");
            }
        }
    }
}
