/*
 * Models the MxS40 internal main oscillator clock, which is forced enabled when loaded or copied
 * and whose only own setting is whether it is trimmed with USB. The trim choice drives both the
 * computed accuracy, symmetric 1% untrimmed or 0.25% with USB, and a check that the device has
 * usable USB hardware and the design holds a USB component. Solving just echoes the desired
 * period. The trim setting is listed ahead of the base class's configuration properties.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.Db.GarreTec;
using System.Xml;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40ClockInfoIMO : CyMxS40ClockInfo
    {
        public const string GUID = "0A08FE05-F885-497B-A02E-BF29CD90D1E9";
        public const string ID = GUID; // the name the model gives it
        internal const string NAME = "IMO";

        private const string CLK_KEY_TRIM = "trim_with";

        /// <summary>
        /// Trim choices; USB changes both the accuracy and the checks that run.
        /// </summary>
        internal enum TrimWith { NONE, USB };

        private static CyClockInfoDefaults CreateDefaults()
        {
            return new CyClockInfoDefaults(NAME, NAME, true, CyClockScope.DESIGN_WIDE, CyClockDeriveType.CAN_DERIVE,
                                           0, 8.0, CyFrequency.DEFAULT_UNIT, string.Empty, string.Empty, 0, 0, false);
        }

        public CyMxS40ClockInfoIMO()
            : base(GUID, NAME, NAME, 0, 0, CreateDefaults())
        {
        }

        /// <summary>
        /// Loaded clocks are switched on whatever the stored enabled state was, and then the trim
        /// setting is read from the configuration.
        /// </summary>
        public CyMxS40ClockInfoIMO(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, config, CreateDefaults())
        {
            if (!Enabled)
            {
                Enabled = true;
            }

            m_trimmedWith.InitValueFromStoredValue(config);
        }

        /// <summary>
        /// The editor copy is also forced enabled and gets its own trim property object, built from
        /// the source's.
        /// </summary>
        private CyMxS40ClockInfoIMO(CyMxS40ClockInfoIMO src)
            : base(src)
        {
            if (!Enabled)
            {
                Enabled = true;
            }

            m_trimmedWith = new CyClockInfoEnumProperty<TrimWith>(src.m_trimmedWith);
        }

        #region Properties

        private CyClockInfoEnumProperty<TrimWith> m_trimmedWith = new CyClockInfoEnumProperty<TrimWith>(CLK_KEY_TRIM, TrimWith.NONE);
        public TrimWith TrimmedWith
        {
            get { return m_trimmedWith.Value; }
            protected set { m_trimmedWith.Value = value; }
        }

        public bool TrimWithUSB
        {
            get { return (TrimmedWith == TrimWith.USB); }
        }

        #endregion

        #region DRCs

        /// <summary>
        /// The USB check runs only when the clock is trimmed with USB; the power-mode check runs
        /// for any enabled instance.
        /// </summary>
        protected override void CheckDRCs(CyHobtoClockModel model, CyElabInfo info)
        {
            if (Enabled)
            {
                if (TrimWithUSB)
                {
                    DRC_USBPresentIfTrimmed(model, info);
                }
                DRC_LegalDesiredFreqForPowerMode(model);
            }
        }

        /// <summary>
        /// Returns true after adding an error. The device check comes first. The design scan for a
        /// USB component runs only when elaboration info is given, so a null info passes once the
        /// device supports USB.
        /// </summary>
        protected bool DRC_USBPresentIfTrimmed(CyHobtoClockModel model, CyElabInfo info)
        {
            if (!IsUSBSupported(model))
            {
                model.AddClockLevelError(this, cyp3fit.DWR_Error_IMOTrimNoUSB);
                return true;
            }
            if (info != null)
            {
                    List<CyInst> usbInstances = CyResourceModel.GetAllInstancesOfComp(info.Design,
                                                                                delegate(CyInst inst)
                                                                                {
                                                                                    return CySystemComponents.IsValidSystemComponent(inst.ComponentName,
                                                                                                              CySystemComponents.Set.USB);
                                                                                });
                if (usbInstances.Count == 0)
                {
                    model.AddClockLevelError(this, cyp3fit.DWR_Error_IMOTrimNoUSBComp);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The device counts as USB-capable only if it has at least one mxusbfs IP block and USB
        /// resource 0 is not removed in CyResourceMap.
        /// </summary>
        public static bool IsUSBSupported(CyHobtoClockModel model)
        {
            ICyDcDevice device = model.DeviceQuery.SelectedDevice;
            CyDcResource usb = device.GetResource(CyDevCatRsc.USB);
            return (device.IpBlocks.GetIPBlockInfo("mxusbfs").HwCount > 0 && !CyResourceMap.IsResourceRemoved(usb, 0));
        }
        #endregion

        #region Methods

        public override void ResetSolution()
        {
            // no-op
        }

        /// <summary>
        /// Solving sets the period straight to the desired period.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            SetSolution(String.Empty, String.Empty, 0, DesiredPeriod, CyClockWaveform.CYCLE_ONLY);
        }

        /// <summary>
        /// Accuracy is derived from the trim choice and applied equally to plus and minus; for
        /// example, USB gives 0.25 on both sides.
        /// </summary>
        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            double accuracyPercent = GetAccuracyPercent(TrimmedWith);
            PlusAccuracyPercent = accuracyPercent;
            MinusAccuracyPercent = accuracyPercent;
        }

        /// <summary>
        /// Untrimmed gives 1.0 percent and USB trimming gives 0.25 percent.
        /// </summary>
        public static double GetAccuracyPercent(TrimWith trimmedWith)
        {
            double accuracyPercent = 1.0;
            if (TrimWith.USB == trimmedWith)
            {
                accuracyPercent = .25;
            }
            return accuracyPercent;
        }

        /// <summary>
        /// Unlike the constructors, this can leave the clock disabled.
        /// </summary>
        public void Configure(bool enabled, TrimWith trimmedWith)
        {
            Enabled = enabled;
            TrimmedWith = trimmedWith;
        }

        /// <summary>
        /// Only the enabled flag and the trim choice are compared, and a change in either returns
        /// true. The cast throws for any other clock type.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo clk)
        {
            CyMxS40ClockInfoIMO other = (CyMxS40ClockInfoIMO)(clk);
            bool retVal = (Enabled == other.Enabled &&
                                TrimmedWith == other.TrimmedWith);
            return !retVal;
        }

        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoIMO(this);
        }
        #endregion

        #region Xml

        /// <summary>
        /// Yields the trim property before the base class's properties; the helper returns
        /// base.ConfigProperties so the iterator can enumerate them.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                yield return m_trimmedWith;
                foreach (ICyClockInfoProperty prop in GetBaseConfigProperties())
                {
                    yield return prop;
                }
            }
        }

        private IEnumerable<ICyClockInfoProperty> GetBaseConfigProperties()
        {
            return base.ConfigProperties;
        }

        #endregion

        public override string GetToolTip()
        {
            return cyp3fit.MxS40ClockToolTipIMO;
        }
    }
}
