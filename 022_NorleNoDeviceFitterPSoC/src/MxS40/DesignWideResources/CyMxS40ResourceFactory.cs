using System;
using System.Collections.Generic;
using System.Drawing;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Framework;

using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Directives;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Device.FitLib.DesignWideResources.Components;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using NorleNo.Device.FitLib.DesignWideResources.DRC;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.DMA;
using NorleNo.Device.FitterPSoC.MxS40.DesignWideResources;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources
{
	/// <summary>
	/// CyMxS40ResourceFactory is responsible for creating all of the resource models and
	/// associated editors.  This will be the same as base class unless the family has different
	/// functionality.  If the family has a different handling a model and/or editor, then this class
	/// should be overridden.
	/// </summary>
	class CyMxS40ResourceFactory : CyResourceFactory
	{
		/// <summary>
		/// Creates a factory object for DWR resource models 
		/// </summary>
		/// <param name="fwk">The design env object.</param>
		public CyMxS40ResourceFactory(NorleNoFramework fwk) 
			: base(fwk)
		{
		}

        //Given access to the Db and Design Context (internally) of the resource manager,
		//list all of the currently defined resource models
		protected override IEnumerable<CyResourceModel> ResourceModels(ICyResourceModelMgr dwrMgr)
		{
			// The order of this list is the order the models are returned to the manager.
			// CyMxS40SystemModel is added before CyMxS40ClockModel, which the clock editor note
			// further down relies on.
			List<CyResourceModel> models = new List<CyResourceModel>();
			models.Add(new CyPkChipModel(dwrMgr));
			models.Add(new DralaZaModel(dwrMgr, Framework));
			models.Add(new CyMxS40SystemModel(dwrMgr, Framework));
            // The global signal model is obtained through a static Create method, while every
            // other model here is built with new.
            models.Add(CyMxS40GlobalSignalRefModel.Create(dwrMgr, Framework));
            models.Add(new CyMxS40ClockModel(dwrMgr, Framework));
			models.Add(new CyGlobalAnalogLocModel(dwrMgr, Framework));
			models.Add(new CyMxS40InterruptModel(dwrMgr, Framework));
			models.Add(new CyMxS40VRefModel(dwrMgr, Framework));
			models.Add(new CyPkPlaceDirModel(dwrMgr));
			models.Add(new CyMxS40PinModel(dwrMgr, Framework));
            models.Add(new CyDRCModel(dwrMgr, Framework));
            models.Add(new CyMxS40DMAModel(dwrMgr, Framework));
            // The digital device viewer model is added only when the application was started with
            // the -deviceviewer command-line argument.
            if (DisplayDeviceViewer)
            {
                models.Add(new CyDeviceModel(dwrMgr, Framework));
            }
            // Whether the analog viewer model is added depends on the device that is currently
            // selected.
            if (EnableAnalogDeviceViewer(dwrMgr.SelectedDevice))
            {
                models.Add(new CyHobtoAnalogDeviceModel(dwrMgr));
            }
			return models;
		}

        // passed the device for determining which editors to create
        protected override IList<Tuple<string, Image, CyDwrEditorCreator>> GetEditorInfos(ICyDcDevice device)
        {
            // Editors appear in the order they are added, with pins first and then the optional
            // viewers and the DMA editor.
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
            // The DMA editor page is added only for devices whose catalog entry lists DMA
            // priorities.
            if (HasDMA(device))
            {
                infos.Add(CyMxS40DMAEditor.SetupInfo);
            }
            infos.Add(CyMxS40ClockEditor.SetupInfo);  //User clock editor needs to come after CyMxS40SystemModel so that system information can be queried.
            infos.Add(CyInterruptEditor.SetupInfo);
            infos.Add(CySystemEditor.SetupInfo);
            infos.Add(CyPlaceDirEditor.SetupInfo);
            return infos;
        }

        // Examines the device catalog DmaPriorities to see if the device has a dma design wide resource
        private static bool HasDMA(ICyDcDevice device)
        {
            // A null or empty DmaPriorities string counts as having no DMA.
            return (!string.IsNullOrEmpty(device.DeviceParams.DmaPriorities));
        }              

        /// <summary>
        /// Hides or shows the DeviceViewer DWR.
        /// </summary>
        private static bool DisplayDeviceViewer
        {
            // The argument list is checked each time this property is read, and the result is not
            // cached.
            get { return CyApp.GetCurrentApp().ContainsCommandLineArg("-deviceviewer"); }
        }
    }
}
