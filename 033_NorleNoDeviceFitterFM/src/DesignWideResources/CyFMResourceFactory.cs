/*
 * Registers the FM-family design-wide resource models and editor tabs with the base resource
 * factory. The device's FmData resource counts are looked up by the resource-type string
 * constants, and GetMftCount and GetPpgCount wrap that lookup. ResourceModels and GetEditorInfos
 * each check the MFT count, so the MFT model and the MFT tab are added only when the device
 * reports at least one MFT. The DMA tab is built per device, while every other tab uses a fixed
 * SetupInfo.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Components;
using NorleNo.Device.FitLib.DesignWideResources.DMA;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using NorleNo.Device.FitLib.DesignWideResources.DRC;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

using NorleNo.Device.FitterFM.DesignWideResources.Chip;
using NorleNo.Device.FitterFM.DesignWideResources.Clocks;
using NorleNo.Device.FitterFM.DesignWideResources.DMA;
using NorleNo.Device.FitterFM.DesignWideResources.Directives;
using NorleNo.Device.FitterFM.DesignWideResources.Interrupts;
using NorleNo.Device.FitterFM.DesignWideResources.Pins;
using NorleNo.Device.FitterFM.DesignWideResources.Systems;
using NorleNo.Device.FitterFM.DesignWideResources.MFT;
#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources
{
    class CyFMResourceFactory : CyResourceFactory
    {
        /// <summary>
        /// Resource-type keys passed to FmData.GetResourceCount: RESOURCE_TYPE_MFT backs
        /// GetMftCount and RESOURCE_TYPE_PPG backs GetPpgCount, so changing either string changes
        /// which count those methods report.
        /// </summary>
        internal const string RESOURCE_TYPE_DMA = "fm_dma";
        internal const string RESOURCE_TYPE_DSTC = "fm_dstc";
        internal const string RESOURCE_TYPE_PPG = "fm_ppg";
        internal const string RESOURCE_TYPE_MFS = "fm_mfs";
        internal const string RESOURCE_TYPE_MFT = "fm_mft";
        internal const string RESOURCE_TYPE_GPIO = "fm_gpio";
        internal const string RESOURCE_TYPE_DEBUG = "fm_debug";
        internal const string RESOURCE_TYPE_CLK = "fm_clock";
        internal const string RESOURCE_TYPE_HWWDG = "fm_hwwdg";
        internal const string RESOURCE_TYPE_VBAT = "fm_vbat";
	internal const string RESOURCE_TYPE_ADC = "fm_adc";
	internal const string RESOURCE_TYPE_BT = "fm_bt";
	internal const string RESOURCE_TYPE_QPRC = "fm_qprc";
        internal const string RESOURCE_TYPE_LVD = "fm_lvd";
        internal const string RESOURCE_TYPE_WC = "fm_wc";
        internal const string RESOURCE_TYPE_RTC = "fm_rtc";
        internal const string RESOURCE_TYPE_EXINT = "fm_exint";
        internal const string RESOURCE_TYPE_EXNMI = "fm_exnmi";
        internal const string RESOURCE_TYPE_MODE = "fm_mode";
        internal const string RESOURCE_TYPE_LCD = "fm_lcd";
        internal const string RESOURCE_TYPE_I2S = "fm_i2s";
        internal const string RESOURCE_TYPE_LPM = "fm_lpm";
        internal const string RESOURCE_TYPE_CRC = "fm_crc";

        /// <summary>
        /// Names of external clock inputs and crystal pins, kept as internal constants so code in
        /// this assembly can compare against one fixed spelling.
        /// </summary>
        internal const string MO_EXTCLK = "MO_EXTCLK";
        internal const string SO_EXTCLK = "SO_EXTCLK";
	internal const string FRCK = "FRCK";
	internal const string X0PIN = "X0";
	internal const string X1PIN = "X1";
	internal const string X0APIN = "X0A";
	internal const string X1APIN = "X1A";

	/// <summary>
	/// Returns the device's MFT count; a result of zero drops both the MFT model in ResourceModels
	/// and the MFT tab in GetEditorInfos.
	/// </summary>
	public static UInt32 GetMftCount(ICyDcDevice device)
        {
            return device.DeviceParams.FmData.GetResourceCount(RESOURCE_TYPE_MFT);
        }

        /// <summary>
        /// Same FmData lookup as GetMftCount, keyed by RESOURCE_TYPE_PPG instead.
        /// </summary>
        public static uint GetPpgCount(ICyDcDevice device)
        {
            return device.DeviceParams.FmData.GetResourceCount(RESOURCE_TYPE_PPG);
        }

        /// <summary>
        /// The framework goes to the base class, whose Framework property is then handed to most
        /// models and editors created below.
        /// </summary>
        public CyFMResourceFactory(NorleNoFramework fwk) 
            : base(fwk)
        {
        }

        /// <summary>
        /// Builds a new list on every call: nine models are always added in a fixed order, and
        /// CyMftModel is appended last only when the MFT count is above zero. For example, a count
        /// of 0 yields nine models and a count of 2 yields ten.
        /// </summary>
        protected override IEnumerable<CyResourceModel> ResourceModels(NorleNo.Common.Db.DeviceDb.Catalog.ICyResourceModelMgr dwrMgr)
        {
            List<CyResourceModel> models = new List<CyResourceModel>();
            models.Add(new CyFmChipModel(dwrMgr));
            models.Add(new DralaZaModel(dwrMgr, Framework));
            models.Add(new CyFmSystemModel(dwrMgr, Framework));
            models.Add(new CyFmClockModel(dwrMgr, Framework));
            models.Add(new CyFmInterruptModel(dwrMgr, Framework));
            models.Add(new CyFmDmaModel(dwrMgr, Framework));
            models.Add(new CyFmPlaceDirModel(dwrMgr));
            models.Add(new CyFmPinModel(dwrMgr, Framework));
            models.Add(new CyDRCModel(dwrMgr, Framework));
            // The model list checks dwrMgr.SelectedDevice, but GetEditorInfos checks its device
            // argument, so the MFT model and the MFT tab appear together only when both refer to
            // the same device.
            if (GetMftCount(dwrMgr.SelectedDevice) > 0)
            {
                models.Add(new CyMftModel(dwrMgr, Framework));
            }
            
            return models;
        }

	/// <summary>
	/// Editor tabs in display order: pins, clocks, interrupts, DMA, MFT (only when the device has one),
	/// system, then placement directives.
	/// </summary>
	protected override IList<Tuple<string, Image, CyDwrEditorCreator>> GetEditorInfos(ICyDcDevice device)
        {
	    List<Tuple<string, Image, CyDwrEditorCreator>> infos = new List<Tuple<string, Image, CyDwrEditorCreator>>();

	    infos.Add(CyPinEditor.SetupInfo);
            infos.Add(CyFmClockEditor.SetupInfo);
            infos.Add(CyFmInterruptEditor.SetupInfo);
            // The DMA tab needs the device because its caption comes from
            // CyFmDmaModel.GetResourceName(device), not from a static SetupInfo.
            infos.Add(CyFmDmaEditor.GetSetupInfo(device));
	    if (GetMftCount(device) > 0)
	    {
	        infos.Add(CyMftEditor.SetupInfo);
	    }
            infos.Add(CySystemEditor.SetupInfo);
	    infos.Add(CyPlaceDirEditor.SetupInfo);
	    return infos;
        }
    }
}
