using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ClockInfoHFCLK : CyHobtoClockInfo
    {
        public const string GUID = "413DE2EF-D9F2-4233-A808-DFAF137FD877";

        internal const string NAME = "HFClk";

        private const string CLK_KEY_SRSS_SRC_CLK_ID = "srss_src_clk_id";
        private const string CLK_KEY_SRSS_SRC_CLK_NAME = "srss_src_clk_name";
        private const string CLK_KEY_SRSS_LITE_SRC_CLK_ID = "srss_lite_src_clk_id";
        private const string CLK_KEY_SRSS_LITE_SRC_CLK_NAME = "srss_lite_src_clk_name";
        private const string CLK_KEY_SRSS_LITE_DIVIDER = "srss_lite_divider";

        public static readonly uint[] LegalDividers = { 1 };
        public static readonly uint[] LegalDividersSRSSLite = { 1, 2, 4, 8 };

        private static CyClockInfoDefaults CreateDefaults(bool isSrssLite, uint divider)
        {
            string src_clk_id;
            string src_clk_name;
            if (isSrssLite)
            {
                src_clk_id = CyM0S8ClockInfoIMO.GUID;
                src_clk_name = CyM0S8ClockInfoIMO.NAME;
            }
            else
            {
                src_clk_id = CyM0S8ClockInfoMux.DIRECT_SEL_GUID;
                src_clk_name = CyM0S8ClockInfoMux.DIRECT_SEL_NAME;
            }

            return new CyClockInfoDefaults(NAME, NAME, 
                                            true,
                                            CyClockScope.INTERNAL,
                                            CyClockDeriveType.DIVIDED, divider, 
                                            0, 0, src_clk_id, src_clk_name, 0, 0, false);
        }
        public CyM0S8ClockInfoHFCLK(bool isSRSSLite, uint defaultDivider, bool isAvailableAsRoutedClock) :
            base(GUID, NAME, NAME, 0, 0, CreateDefaults(isSRSSLite, defaultDivider))
        {
            m_isSRSSLite = isSRSSLite;
            m_isAvailableAsRoutedClock = isAvailableAsRoutedClock;
            m_srssSrcClkID = new CyClockInfoStringProperty(CLK_KEY_SRSS_SRC_CLK_ID, CyM0S8ClockInfoMux.DIRECT_SEL_GUID);
            m_srssSrcClkName = new CyClockInfoStringProperty(CLK_KEY_SRSS_SRC_CLK_NAME, CyM0S8ClockInfoMux.DIRECT_SEL_NAME);
            m_srssLiteSrcClkID = new CyClockInfoStringProperty(CLK_KEY_SRSS_LITE_SRC_CLK_ID, CyM0S8ClockInfoIMO.GUID);
            m_srssLiteSrcClkName = new CyClockInfoStringProperty(CLK_KEY_SRSS_LITE_SRC_CLK_NAME, CyM0S8ClockInfoIMO.NAME);
            m_srssLiteDivider = new CyClockInfoStringProperty(CLK_KEY_SRSS_LITE_DIVIDER, defaultDivider.ToString());
        }

        public CyM0S8ClockInfoHFCLK(bool isSRSSLite, uint defaultDivider, bool isAvailableAsRoutedClock, CyDictionary<string, CyResourceEntry> config) :
            base(GUID, CleanupConfig(config, isSRSSLite), CreateDefaults(isSRSSLite, defaultDivider))
        {
            m_isSRSSLite = isSRSSLite;
            m_isAvailableAsRoutedClock = isAvailableAsRoutedClock;

            m_srssSrcClkID = new CyClockInfoStringProperty(CLK_KEY_SRSS_SRC_CLK_ID, CyM0S8ClockInfoMux.DIRECT_SEL_GUID);
            m_srssSrcClkName = new CyClockInfoStringProperty(CLK_KEY_SRSS_SRC_CLK_NAME, CyM0S8ClockInfoMux.DIRECT_SEL_NAME);
            m_srssLiteSrcClkID = new CyClockInfoStringProperty(CLK_KEY_SRSS_LITE_SRC_CLK_ID, CyM0S8ClockInfoIMO.GUID);
            m_srssLiteSrcClkName = new CyClockInfoStringProperty(CLK_KEY_SRSS_LITE_SRC_CLK_NAME, CyM0S8ClockInfoIMO.NAME);
            m_srssLiteDivider = new CyClockInfoStringProperty(CLK_KEY_SRSS_LITE_DIVIDER, defaultDivider.ToString());

            m_srssSrcClkID.InitValueFromStoredValue(config);
            m_srssSrcClkName.InitValueFromStoredValue(config);
            m_srssLiteSrcClkID.InitValueFromStoredValue(config);
            m_srssLiteSrcClkName.InitValueFromStoredValue(config);
            m_srssLiteDivider.InitValueFromStoredValue(config);
        }
        
        private CyM0S8ClockInfoHFCLK(CyM0S8ClockInfoHFCLK src) : base(src)
        {
            m_isSRSSLite = src.m_isSRSSLite;
            m_isAvailableAsRoutedClock = src.m_isAvailableAsRoutedClock;

            m_srssSrcClkID = new CyClockInfoStringProperty(src.m_srssSrcClkID);
            m_srssSrcClkName = new CyClockInfoStringProperty(src.m_srssSrcClkName);
            m_srssLiteSrcClkID = new CyClockInfoStringProperty(src.m_srssLiteSrcClkID);
            m_srssLiteSrcClkName = new CyClockInfoStringProperty(src.m_srssLiteSrcClkName);
            m_srssLiteDivider = new CyClockInfoStringProperty(src.m_srssLiteDivider);
        }
        public override bool IsValidExistingLocalClkSrc
        {
            get { return true; }
        }

        public override bool IsValidExistingDesignWideClkSrc
        {
            get { return false; }
        }

        public override bool IsValidPhaseAlignClkSrc
        {
            get { return true; }
        }

        public override uint Divider
        {
            get
            {
                return m_isSRSSLite ? base.Divider : 1;
            }
            protected set
            {
                base.Divider = value;
            }
        }

        public override bool IsValidNewDividedLocalClkSrc
        {
            get
            {
                return true;
            }
        }

        public override bool IsValidNewDividedDesignWideClkSrc
        {
            get
            {
                return true;
            }
        }

        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            CyM0S8ClockModel m0s8Model = (CyM0S8ClockModel)model;

            //bail if we're not the active clock
            if (DRC_Enabled(model))
            {
                return;
            }

            if (DRC_ReferenceExists(model))
            {
                return;
            }

            if (DRC_IsReferenceLegal(m0s8Model))
            {
                return;
            }

            if (DRC_ReferenceEnabled(model))
            {
                return;
            }

            if (DRC_ReferenceHasError(model))
            {
                return;
            }

            if (DRC_IsReferenceFreqLegal(model))
            {
                return;
            }

            if (DRC_AccuracyForUSB(model, info))
            {
                return;
            }

            if (m0s8Model.IsSRSSLite)
            {
                if (DRC_NotFasterThanDevice(model))
                {
                    return;
                }

                if (DRC_LegalClkDivider(model, LegalDividersSRSSLite))
                {

                    return;
                }
            }
        }

        protected bool DRC_IsReferenceLegal(CyM0S8ClockModel model)
        {

            if (model.IsSRSSLite)
            {
                //PLL0-ECO combo is illegal
                if (model.IsOptionalClockAvailable(CyOptionalClocks.PLL0) && 
                     model.GetClockEnabled(CyM0S8ClockInfoPLL0.GUID) && 
                     SrcClkID == CyM0S8ClockInfoECO.GUID)
                {
                    model.AddClockLevelError(this, string.Format(cyp3fit.DWR_Error_ReferenceIllegalBecauseClkEnabled,
                                                                                                                CyM0S8ClockInfoPLL0.NAME,
                                                                                                                CyM0S8ClockInfoECO.NAME,
                                                                                                                NAME));
                    ClearSolution(CyClkSolutionParts.Input);
                    return true;
                }
                if (SrcClkID != CyM0S8ClockInfoIMO.GUID && SrcClkID != CyM0S8ClockInfoECO.GUID &&
                    SrcClkID != "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5" && SrcClkID != CyM0S8ClockInfoPLL0.GUID)
                {
                    model.AddClockLevelError(this, cyp3fit.DWR_Error_ReferenceIllegal);
                    ClearSolution(CyClkSolutionParts.Input);
                    return true;
                }
            }
            else
            {
                if (SrcClkID != CyM0S8ClockInfoMux.DIRECT_SEL_GUID && SrcClkID != "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2" &&
                    SrcClkID != "25052E45-97E1-4618-A621-47712D88CDFB" && 
                    SrcClkID != CyM0S8ClockInfoPLL1.GUID && SrcClkID != CyM0S8ClockInfoPLL0.GUID)
                {
                    model.AddClockLevelError(this, cyp3fit.DWR_Error_ReferenceIllegal);
                    ClearSolution(CyClkSolutionParts.Input);
                    return true;
                }
                if (SrcClkID == "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2" && model.GetClockEnabled(CyM0S8ClockInfoPLL1.GUID))
                {
                    model.AddClockLevelError(this, string.Format(cyp3fit.DWR_Error_ReferenceIllegalBecauseClkEnabled,
                                                                                                                CyM0S8ClockInfoPLL1.NAME,
                                                                                                                CyM0S8ClockInfoMux.PLL1_SEL_NAME,
                                                                                                                NAME));
                    ClearSolution(CyClkSolutionParts.Input);
                    return true;
                }
                if (SrcClkID == "25052E45-97E1-4618-A621-47712D88CDFB" && model.GetClockEnabled(CyM0S8ClockInfoPLL0.GUID))
                {
                    model.AddClockLevelError(this, string.Format(cyp3fit.DWR_Error_ReferenceIllegalBecauseClkEnabled,
                                                                                                                CyM0S8ClockInfoPLL0.NAME,
                                                                                                                CyM0S8ClockInfoMux.PLL0_SEL_NAME,
                                                                                                                NAME));
                    ClearSolution(CyClkSolutionParts.Input);
                    return true;
                }
            }          

            ICyHobtoClockInfoQuery baseClock = model.GetBaseSource(this);
            if(baseClock.Scope == CyClockScope.DSI_DRIVEN)
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_HfclkCannotBeSourcedFromDsi);
                ClearSolution(CyClkSolutionParts.Input);
                return true;
            }
            return false;
        }


        protected bool DRC_IsReferenceFreqLegal(CyHobtoClockModel model)
        {
            ICyHobtoClockInfoQuery refClk = model.GetClockInfo2QueryByID(SrcClkID);
            if (refClk != null)
            {
                CyClkRange refRange = new CyClkRange(refClk.ActualPeriod, refClk.MinusAccuracyPercent, refClk.PlusAccuracyPercent);

                double clk3MHzPeriod = CyFrequency.FreqToPeriod(3, 6);
                double clk48MHzPeriod = CyFrequency.FreqToPeriod(48, 6);
                if (refRange.IsSlowerThanNominal(clk3MHzPeriod) || refRange.IsFasterThanNominal(clk48MHzPeriod))
                {
                    model.AddClockLevelError(this, string.Format(cyp3fit.DRC_HFCLKIllegalSrcFreq, 3, 48));
                    ClearSolution(CyClkSolutionParts.Input);
                    return true;
                }
            }

            return false;
        }


        private bool DRC_AccuracyForUSB(CyHobtoClockModel model, CyElabInfo info)
        {
            return CyHobtoHFCLK.DRC_AccuracyForUSB(model, info, this, CySystemComponents.Set.USBDEVCTRL);
        }


        public override void ResetSolution()
        {
            ClearSolution(CyClkSolutionParts.Input);
        }

        protected override void PerformSolve(ICyClockModel model)
        {
            ICyClockInfoQuery src = model.GetClockInfoQueryByID(SrcClkID);

            if (src != null)
            {
                uint divider = (Divider == 0)? 1: Divider;

                //if  the dividers are actually there, we need to treat hfclk as a divider
                //this means the waveform is important (for odd dividers)
                SetSolution(SrcClkID, SrcClkName, Divider, src.ActualPeriod * divider, CyClockWaveform.DIVIDED);

                DesiredPeriod = ActualPeriod;  
            }
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            CyClockInfo.SetAccuracyBasedOnRefClk(this, model);
        }

        public void Configure(string srcID, string srcName, uint divider)
        {
            SrcClkID = srcID;
            SrcClkName = srcName;
            Divider = divider; 
        }

        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            bool same = SrcClkID == clk.SrcClkID &&
                SrcClkName == clk.SrcClkName &&
                Divider == clk.Divider;

            return !same;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoHFCLK(this);
        }

        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                List<ICyClockInfoProperty> configProps = new List<ICyClockInfoProperty>(base.ConfigProperties);
                configProps.Add(m_srssSrcClkID);
                configProps.Add(m_srssSrcClkName);
                configProps.Add(m_srssLiteSrcClkID);
                configProps.Add(m_srssLiteSrcClkName);
                configProps.Add(m_srssLiteDivider);
                return configProps;
            }
        }

        //this function has to run BEFORE any other code runs that looks for anything in the config.
        //Schem has issues keeping the right settings in src_clk otherwise  
        //this is just for backward compat. in the old schematic.
        private static CyDictionary<string, CyResourceEntry> CleanupConfig(CyDictionary<string, CyResourceEntry> config, bool isSRSSLite)
        {
            CyResourceEntry entry;
            if (config != null && config.TryGetValue(CLK_KEY_SRC_CLK_ID, out entry))
            {
                string storedSrcClkID = entry.GetValueAs<string>();
                if (isSRSSLite)
                {
                    //migrate stored SRSS-FULL to SRSSLite
                    if (storedSrcClkID == "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2" ||
                        storedSrcClkID == CyM0S8ClockInfoMux.DIRECT_SEL_GUID ||
                        storedSrcClkID == "E08F1AEE-48D4-466e-B1C4-06141E81C5F4")
                    {
                        if(config.ContainsKey(CLK_KEY_SRSS_LITE_SRC_CLK_ID))
                        {
                            config[CLK_KEY_SRC_CLK_ID] = config[CLK_KEY_SRSS_LITE_SRC_CLK_ID];
                            config[CLK_KEY_SRC_CLK_NAME] = config[CLK_KEY_SRSS_LITE_SRC_CLK_NAME];
                            config[CLK_KEY_DIVIDER] = config[CLK_KEY_SRSS_LITE_DIVIDER];
                        }
                        else
                        {
                            config.Remove(CLK_KEY_SRC_CLK_ID);
                            config.Remove(CLK_KEY_SRC_CLK_NAME);
                            config[CLK_KEY_DIVIDER].SetValue("2");
                        }                        
                    }
                }
                else
                {
                    //migrate stored SRSSLite to SRSS
                    if (storedSrcClkID == CyM0S8ClockInfoIMO.GUID ||
                        storedSrcClkID == "1EB9C57A-B1AC-449a-92B8-1EB82F7A8FE5")
                    {
                        if (config.ContainsKey(CLK_KEY_SRSS_SRC_CLK_ID))
                        {
                            config[CLK_KEY_SRC_CLK_ID] = config[CLK_KEY_SRSS_SRC_CLK_ID];
                            config[CLK_KEY_SRC_CLK_NAME] = config[CLK_KEY_SRSS_SRC_CLK_NAME];
                        }
                        else
                        {
                            config.Remove(CLK_KEY_SRC_CLK_ID);
                            config.Remove(CLK_KEY_SRC_CLK_NAME);
                        }
                    }
                }
            }   
            return config;         
        }

        private CyClockInfoStringProperty m_srssSrcClkID;
        private CyClockInfoStringProperty m_srssSrcClkName;
        private CyClockInfoStringProperty m_srssLiteSrcClkID;
        private CyClockInfoStringProperty m_srssLiteSrcClkName;
        private CyClockInfoStringProperty m_srssLiteDivider;
        private bool m_isSRSSLite;
        private bool m_isAvailableAsRoutedClock;
    }
}
