/*
 * Specializes the generic pin placement classes for MxS40 devices. The pin model creates port-wide
 * constraints that leave vtrip and slew out of the settings they compare. It also supplies a
 * fallback guidance whose verdict for a pad collection depends only on the collection's port
 * restrictions, the number of IOs in the segment and the pin package.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Pins {
    #region CyMxS40PortWideConstraint Class
    internal class CyMxS40PortWideConstraint : CyHobtoPortWideConstraint {
        internal CyMxS40PortWideConstraint(int portNum)
            : base(portNum) {
        }

        internal CyMxS40PortWideConstraint(CyMxS40PortWideConstraint other) : base(other) { }

        /// <summary>
        /// Copies through the copy constructor, so a clone stays a CyMxS40PortWideConstraint and
        /// keeps its filtering.
        /// </summary>
        internal override CyPkPortWideConstraint Clone() { return new CyMxS40PortWideConstraint(this); }

        /// <summary>
        /// Gets the port-wide settings for a given ICyPkIOCell,
        /// leaving out the vtrip and slew settings.
        /// </summary>
        /// <param name="cell"></param>
        /// <returns></returns>
        protected override IList<CyPortWideSetting> GetSettings(ICyPkIOCell cell) {
            IList<CyPortWideSetting> settings = base.GetSettings(cell);
            // Builds a new list rather than changing the base result. Settings are matched by
            // display name, so any setting named SETTING_VTRIP or SETTING_SLEW is dropped, and the
            // rest keep their order.
            IList<CyPortWideSetting> filteredSettings = new List<CyPortWideSetting>(settings.Count);
            foreach (var setting in settings) {
                if (setting.DisplayName != SETTING_VTRIP && setting.DisplayName != SETTING_SLEW) {
                    filteredSettings.Add(setting);
                }
            }
            return filteredSettings;
        }
    }
    #endregion

    #region CyMxS40PinModel Class
    internal class CyMxS40PinModel : CyHobtoPinModel {
        public CyMxS40PinModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework) : base(dwrMgr, framework) { }

        /// <summary>
        /// Each call returns a new MxS40 constraint for the given port number.
        /// </summary>
        internal override CyPkPortWideConstraint CreatePortWideConstraint(int portNum) { return new CyMxS40PortWideConstraint(portNum); }

        /// <summary>
        /// For MxS40 devices, the fallback guidance also checks the port restrictions
        /// of the pad collection, not only the pin package.
        /// </summary>
        protected override NorleNo.Device.FitLib.DesignWideResources.Pins.ICyFallbackPinGuidance FallbackGuidance { get { return new CyMxS40FallbackPinGuidance(this); } }

    }
    #endregion

    #region CyMxS40FallbackPinGuidance Class
    /// <summary>
    /// For MxS40 devices, restrict placement based on the port restrictions of the pad collection
    /// </summary>
    internal class CyMxS40FallbackPinGuidance : CyPkFallbackPinGuidance {
        public CyMxS40FallbackPinGuidance(CyPkPinModel pinModel)
            : base(pinModel) { }

        protected override CyGuidedPinData GetCollectionGuidance(CyPinInstance inst,
                                                                 CyContiguousLogicalSegment seg,
                                                                 IEnumerable<CySchematicIO> allIOs,
                                                                 CyPadCollection collection,
                                                                 List<ICyPkIOCell> segmentIOs) {
            // The verdict rests on the collection, the segment's IO count and the package alone.
            // An error from the port restriction check is turned into guidance, with
            // NotAllowedByPackage as the state supplied.
            var err = CyGuidedPinPlacerUtils.CheckPortRestrictions(collection, segmentIOs.Count, m_pinModel.PinPackage);
            return CyGuidedPinPlacerUtils.GetGuidanceFromErr(err, CyGuidedPinState.NotAllowedByPackage);
        }
    }
    #endregion
}
