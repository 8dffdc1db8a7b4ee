/*
 * Builds the P35 set of design-wide resource models and the matching list of editor entries. Most
 * entries are always present. EEPROM, device viewer and analog device entries depend on three
 * checks: the selected device having an EEPROM of nonzero size, a "-deviceviewer" command-line
 * argument, and EnableAnalogDeviceViewer. The same checks gate both lists, so each optional editor
 * comes with its model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using NorleNo.Framework;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Device.FitLib.DesignWideResources.DMA;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.Components;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using NorleNo.Device.FitLib.DesignWideResources.EEPROM;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Chip;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Directives;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.FlashSecurity;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Systems;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.DRC;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.DMA;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.GlobalSignals;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources
{
    class CyP35ResourceFactory : CyResourceFactory
    {
        public CyP35ResourceFactory(NorleNoFramework fwk)
            : base(fwk)
        {
        }

        /// <summary>
        /// Read from the running app's command-line arguments on every access rather than cached.
        /// </summary>
        protected static bool DisplayDeviceViewer
        {
            get
            {
                return CyApp.GetCurrentApp().ContainsCommandLineArg("-deviceviewer");
            }
        }

        #region Resource Models

        /// <summary>
        /// The &amp;&amp; short-circuits, so GetResource is only called once HasResource has
        /// confirmed the EEPROM resource exists; an EEPROM listed with size zero or less counts as
        /// absent.
        /// </summary>
        static bool HasEeprom(ICyDcDevice device)
        {
            return device.HasResource(CyDevCatRsc.Eeprom) && device.GetResource(CyDevCatRsc.Eeprom).DoubleValue > 0;
        }

        /// <summary>
        /// Models are returned in the order they are added here, with the three optional models
        /// appended after the fixed ones.
        /// </summary>
        protected override IEnumerable<CyResourceModel> ResourceModels(ICyResourceModelMgr dwrMgr)
        {
            var models = new List<CyResourceModel>();
            models.Add(new CyPkChipModel(dwrMgr));
            models.Add(new DralaZaModel(dwrMgr, Framework));
            models.Add(new CyP35SystemModel(dwrMgr, Framework));
            models.Add(new CyP35ClockModel(dwrMgr, Framework));
            models.Add(new CyInterruptModel(dwrMgr, Framework));
            models.Add(new CyP35DMAModel(dwrMgr, Framework));
            models.Add(new CyP35VRefModel(dwrMgr, Framework));
            models.Add(new CyPkPlaceDirModel(dwrMgr));
            models.Add(new CyP35PinModel(dwrMgr, Framework));
            // The global signal reference model is obtained through a static factory rather than a
            // constructor, unlike its neighbours.
            models.Add(CyP35GlobalSignalRefModel.CreateGlobalSigRefModel(dwrMgr, Framework));
            models.Add(new CyP35GlobalAnalogLocModel(dwrMgr, Framework));
            models.Add(new CyP35DRCModel(dwrMgr, Framework));
            models.Add(new CyPkFlashSecurityModel(dwrMgr));
            
            if (HasEeprom(dwrMgr.SelectedDevice))
            {
                models.Add(new CyEepromModel(dwrMgr));
            }

            if (DisplayDeviceViewer)
            {
                models.Add(new CyDeviceModel(dwrMgr, Framework));
            }

            if (EnableAnalogDeviceViewer(dwrMgr.SelectedDevice))
            {
                models.Add(CreateAnalogDeviceModel(dwrMgr));
            }
 
            return models;
        }

        /// <summary>
        /// A PSoC 3 device gets the P3 analog model; every other device gets the P5 one.
        /// </summary>
        static CyResourceModel CreateAnalogDeviceModel(ICyResourceModelMgr dwrMgr)
        {
            if (!CyDcUtils.IsPSoC3(dwrMgr.SelectedDevice))
            {
                return new NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor.CyP5AnalogDeviceModel(dwrMgr);
            }
            return new NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor.CyP3AnalogDeviceModel(dwrMgr);
        }
        #endregion

        #region Editor Infos
        /// <summary>
        /// Entries are returned in list order, and the optional digital viewer and analog editor
        /// sit between the pin and clock editors. The DMA entry uses the editable setup info.
        /// </summary>
        protected override IList<Tuple<String, Image, CyDwrEditorCreator>> GetEditorInfos(ICyDcDevice device)
        {
            var infos = new List<Tuple<string, Image, CyDwrEditorCreator>>();
            infos.Add(CyPinEditor.SetupInfo);

            if (DisplayDeviceViewer)
            {
                infos.Add(CyDigitalDeviceViewer.SetupInfo);
            }

            if (EnableAnalogDeviceViewer(device))
            {
                infos.Add(CyP35AnalogDeviceEditor.SetupInfo);
            }

            infos.Add(CyP35ClockEditor.SetupInfo);
            infos.Add(CyInterruptEditor.SetupInfo);
            infos.Add(CyDMAEditor.SetupInfoEditable);
            infos.Add(CySystemEditor.SetupInfo);
            infos.Add(CyPlaceDirEditor.SetupInfo);
            infos.Add(CyPkFlashSecurityEditor.SetupInfo);

            // Uses the same nonzero-size EEPROM test as ResourceModels, so this editor appears
            // only when CyEepromModel was also created.
            if (HasEeprom(device))
            {
                infos.Add(CyEepromEditor.SetupInfo);
            }

            return infos;
        }
        #endregion
    }
}
