/*
 * Exposes the analog fixed-function block locations of a device to an automation layer, and
 * answers which of them are valid. CyAutoPSoC35Locations builds one location object per block slot
 * when it is constructed, and its named properties hand back those same cached objects.
 * CyAutoPSoC3AnalogDeviceModel owns one such table, answers the base GetFfbLocation hook from it,
 * and maps the resource model's valid-location list back onto the cached objects. A caller
 * therefore gets the same instance whether it reads a property or runs a query. The PSoC5 subclass
 * adds the SAR query and the PSoC5 interface views over the same table and access-point singleton.
 */
using System.Collections.Generic;
using NorleNo.CyAutomation;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor
{
    #region FFB Locations

    class CyAutoPSoC35Locations : ICyAutoPSoc5FfbLocations
    {
        /// <summary>
        /// Outer key is the block type and inner key is the slot index; values are CyPkFFBLocation
        /// objects typed as object. The table is filled only by the constructor.
        /// </summary>
        readonly Dictionary<CyPkFFBLocation.FFBType, Dictionary<int, object>> m_locations;

        public CyAutoPSoC35Locations()
        {
            m_locations = new Dictionary<CyPkFFBLocation.FFBType, Dictionary<int, object>>();

            // The count sets the valid indices: for example, Comparator with 4 gives slots 0 to 3,
            // and SAR with 2 gives slots 0 and 1.
            AddLocations(CyPkFFBLocation.FFBType.LPF, 2);
            AddLocations(CyPkFFBLocation.FFBType.Comparator, 4);
            AddLocations(CyPkFFBLocation.FFBType.CsAbuf, 2);
            AddLocations(CyPkFFBLocation.FFBType.SC, 4);
            AddLocations(CyPkFFBLocation.FFBType.VIDAC, 2);
            AddLocations(CyPkFFBLocation.FFBType.DSM, 1);
            AddLocations(CyPkFFBLocation.FFBType.OpAmp, 4);
            AddLocations(CyPkFFBLocation.FFBType.SAR, 2);
        }

        /// <summary>
        /// Assigning through the indexer replaces any earlier table for the same type, so calling
        /// this twice for one type discards the objects built the first time.
        /// </summary>
        protected void AddLocations(CyPkFFBLocation.FFBType type, int num)
        {
            m_locations[type] = new Dictionary<int, object>();
            for (int i = 0; i < num; i++)
                m_locations[type][i] = new CyPkFFBLocation(0, type, i);
        }

        /// <summary>
        /// There is no bounds check. A type that was never added, or an index outside 0 to count-1,
        /// makes the dictionary indexer throw KeyNotFoundException.
        /// </summary>
        internal object GetLocation(CyPkFFBLocation.FFBType type, int num)
        { return m_locations[type][num]; }

        public object LPF0 => GetLocation(CyPkFFBLocation.FFBType.LPF, 0);
        public object LPF1 => GetLocation(CyPkFFBLocation.FFBType.LPF, 1);

        public object COMP0 => GetLocation(CyPkFFBLocation.FFBType.Comparator, 0);
        public object COMP1 => GetLocation(CyPkFFBLocation.FFBType.Comparator, 1);
        public object COMP2 => GetLocation(CyPkFFBLocation.FFBType.Comparator, 2);
        public object COMP3 => GetLocation(CyPkFFBLocation.FFBType.Comparator, 3);

        public object CAPS0 => GetLocation(CyPkFFBLocation.FFBType.CsAbuf, 0);
        public object CAPS1 => GetLocation(CyPkFFBLocation.FFBType.CsAbuf, 1);

        public object SC0 => GetLocation(CyPkFFBLocation.FFBType.SC, 0);
        public object SC1 => GetLocation(CyPkFFBLocation.FFBType.SC, 1);
        public object SC2 => GetLocation(CyPkFFBLocation.FFBType.SC, 2);
        public object SC3 => GetLocation(CyPkFFBLocation.FFBType.SC, 3);

        public object DAC0 => GetLocation(CyPkFFBLocation.FFBType.VIDAC, 0);
        public object DAC1 => GetLocation(CyPkFFBLocation.FFBType.VIDAC, 1);

        /// <summary>
        /// DSM has a single slot, so only index 0 exists.
        /// </summary>
        public object DSM => GetLocation(CyPkFFBLocation.FFBType.DSM, 0);

        public object OPAMP0 => GetLocation(CyPkFFBLocation.FFBType.OpAmp, 0);
        public object OPAMP1 => GetLocation(CyPkFFBLocation.FFBType.OpAmp, 1);
        public object OPAMP2 => GetLocation(CyPkFFBLocation.FFBType.OpAmp, 2);
        public object OPAMP3 => GetLocation(CyPkFFBLocation.FFBType.OpAmp, 3);

        public object SAR0 => GetLocation(CyPkFFBLocation.FFBType.SAR, 0);
        public object SAR1 => GetLocation(CyPkFFBLocation.FFBType.SAR, 1);
    }

    #endregion

    class CyAutoPSoC3AnalogDeviceModel : CyAutoAnalogDeviceModel, ICyAutoDwrCategoryPSoC3Analog
    {
        #region Fields

        /// <summary>
        /// Created once per model and never replaced, so both the PSoC3 and PSoC5 interface views
        /// return this same table.
        /// </summary>
        protected readonly CyAutoPSoC35Locations Locations;

        #endregion


        #region Constructor

        public CyAutoPSoC3AnalogDeviceModel(NorleNoFramework fmk, CyP3AnalogDeviceModel resModel)
            : base(fmk, resModel)
        {
            Locations = new CyAutoPSoC35Locations();
        }

        #endregion


        #region Methods

        /// <summary>
        /// Serves the base class's location lookups from the cached table, so they return the same
        /// objects as the public properties.
        /// </summary>
        protected override object GetFfbLocation(CyPkFFBLocation.FFBType type, int index)
        {
            return Locations.GetLocation(type, index);
        }

        /// <summary>
        /// Each entry the resource model reports as valid is turned into the cached object through
        /// its BlkType and BlkId. A reported id beyond the counts set in the locations constructor
        /// would throw inside the lambda.
        /// </summary>
        protected CyAutoErr GetValidLocations(CyPkFFBLocation.FFBType type, out List<object> locations)
        {
            var res = new List<object>();
            var err = SafeCall(() =>
            {
                CyAnalogDeviceModel anResModel = GetAnalogModel();
                var locList = anResModel.GetValidLocations(type);

                foreach (var loc in locList)
                    res.Add(Locations.GetLocation(loc.BlkType, loc.BlkId));

                return CyAutoErr.Ok;
            });
            // The out list is assigned after SafeCall returns whatever err is, so callers should
            // check err before relying on its contents.
            locations = res;

            return err;
        }

        #endregion


        #region ICyAutoDwrCategoryPSoC3 Members

        /// <summary>
        /// Returns the same singleton that the PSoC5 subclass exposes as PSoC5AccessPoints.
        /// </summary>
        public ICyAutoPSoC3AccessPoints PSoC3AccessPoints => CyAutoPSoC35AccessPoints.Instance;

        /// <summary>
        /// Explicit implementation that exposes the shared table through the PSoC3 locations
        /// interface.
        /// </summary>
        ICyAutoPSoc3FfbLocations ICyAutoDwrCategoryPSoC3Analog.PSoC3FfbLocations => Locations;

        public CyAutoErr GetValidLpfLocations(out List<object> locations)
        {
            return GetValidLocations(CyPkFFBLocation.FFBType.LPF, out locations);
        }

        public CyAutoErr GetValidCompLocations(out List<object> locations)
        {
            return GetValidLocations(CyPkFFBLocation.FFBType.Comparator, out locations);
        }

        public CyAutoErr GetValidCapsLocations(out List<object> locations)
        {
            return GetValidLocations(CyPkFFBLocation.FFBType.CsAbuf, out locations);
        }

        public CyAutoErr GetValidScLocations(out List<object> locations)
        {
            return GetValidLocations(CyPkFFBLocation.FFBType.SC, out locations);
        }

        public CyAutoErr GetValidDacLocations(out List<object> locations)
        {
            return GetValidLocations(CyPkFFBLocation.FFBType.VIDAC, out locations);
        }

        public CyAutoErr GetValidDsmLocations(out List<object> locations)
        {
            return GetValidLocations(CyPkFFBLocation.FFBType.DSM, out locations);
        }

        public CyAutoErr GetValidOpampLocations(out List<object> locations)
        {
            return GetValidLocations(CyPkFFBLocation.FFBType.OpAmp, out locations);
        }

        #endregion
    }

    /// <summary>
    /// Adds no state of its own; the constructor only forwards to the PSoC3 model, so it reuses
    /// that model's location table.
    /// </summary>
    class CyAutoPSoC5AnalogDeviceModel : CyAutoPSoC3AnalogDeviceModel, ICyAutoDwrCategoryPSoC5Analog
    {
        #region Constructor

        public CyAutoPSoC5AnalogDeviceModel(NorleNoFramework fmk, CyP3AnalogDeviceModel resModel)
            : base(fmk, resModel)
        { }
        #endregion


        #region ICyAutoDwrCategoryPSoC5 Members

        ICyAutoPSoc5FfbLocations ICyAutoDwrCategoryPSoC5Analog.PSoC5FfbLocations => Locations;

        public ICyAutoPSoC5AccessPoints PSoC5AccessPoints => CyAutoPSoC35AccessPoints.Instance;

        /// <summary>
        /// The SAR slots are built for every model, but only this subclass exposes a query for
        /// them.
        /// </summary>
        public CyAutoErr GetValidSarLocations(out List<object> locations)
        {
            return GetValidLocations(CyPkFFBLocation.FFBType.SAR, out locations);
        }

        #endregion
    }
}
