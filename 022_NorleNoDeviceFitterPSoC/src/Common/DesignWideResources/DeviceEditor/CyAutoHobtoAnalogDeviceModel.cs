/*
 * Exposes the chip's analog blocks to automation callers, looked up by type name and block id. The
 * constructor builds a map from block id to location for each of eleven fixed block types. Every
 * later call only reads that map. GetValidFfbs lists the type names, GetValidInstances lists the
 * ids for one type, and GetLocation and GetFfbLocation return a single location. The public calls
 * hand back their result through an out parameter together with the error returned by SafeCall.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Framework;
using NorleNo.CyAutomation;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal class CyAutoHobtoAnalogDeviceModel : CyAutoAnalogDeviceModel, ICyAutoDwrCategoryHobtoAnalog
    {
        #region Private Member Variables
        /// <summary>
        /// Filled once in the constructor and not changed afterwards; the outer key is the block
        /// type and the inner key is the block id taken from the location.
        /// </summary>
        private readonly Dictionary<CyPkFFBLocation.FFBType, Dictionary<int, CyPkFFBLocation>> Locations;
        #endregion

        #region Constructors
        public CyAutoHobtoAnalogDeviceModel(NorleNoFramework fmk, CyHobtoAnalogDeviceModel resModel)
            : base(fmk, resModel)
        {
            CyPkFFBLocation.FFBType[] types = new CyPkFFBLocation.FFBType[]
            {       
                CyPkFFBLocation.FFBType.LPCOMP,
                CyPkFFBLocation.FFBType.CSD,
                CyPkFFBLocation.FFBType.CSIDAC8,
                CyPkFFBLocation.FFBType.CSIDAC7,
                CyPkFFBLocation.FFBType.OA,
                CyPkFFBLocation.FFBType.RSB,
                CyPkFFBLocation.FFBType.HALFUAB,
                CyPkFFBLocation.FFBType.TEMP,
                CyPkFFBLocation.FFBType.REF,
                CyPkFFBLocation.FFBType.SARADC,
                CyPkFFBLocation.FFBType.LNFE
            };

            Locations = new Dictionary<CyPkFFBLocation.FFBType, Dictionary<int, CyPkFFBLocation>>();
            foreach (CyPkFFBLocation.FFBType type in types)
            {
                var boxes = resModel.MappedDesign.Chip.GetFFBsOfType(type);
                var di = new Dictionary<int, CyPkFFBLocation>();
                foreach (var box in boxes)
                {
                    // Dictionary.Add throws if two blocks of one type share a block id, so ids
                    // must be unique within each type.
                    di.Add(box.Location.BlkId, box.Location);
                }
                // A type with no blocks on the chip still gets an empty inner map, so GetValidFfbs
                // still lists it.
                Locations.Add(type, di);
            }
        }
        #endregion

        protected override object GetFfbLocation(CyPkFFBLocation.FFBType ffbType, int index)
        {
            // An id absent from the inner map makes the indexer throw KeyNotFoundException.
            return Locations[ffbType][index];
        }

        #region ICyAutoDwrCategoryHobtoAnalog Members

        public CyAutoErr GetValidFfbs(out IList<string> ffbTypes)
        {
            var _locations = new List<string>();
            var err = SafeCall(() =>
            {
                foreach (var s in Locations.Keys)
                {
                    _locations.Add(s.ToString());
                }
                return CyAutoErr.Ok;
            });

            // Assigned after SafeCall returns, so the caller gets the list even when err is not
            // Ok, holding whatever was added before the failure.
            ffbTypes = _locations;
            return err;
        }

        public CyAutoErr GetValidInstances(string ffbType, out IList<int> indicies)
        {
            var _locations = new List<int>();
            var err = SafeCall(() =>
            {
                var m = GetAnalogModel();
                // The string must name a member of the enum, such as a name returned by
                // GetValidFfbs; this Enum.Parse overload is case-sensitive.
                CyPkFFBLocation.FFBType type = (CyPkFFBLocation.FFBType)Enum.Parse(typeof(CyPkFFBLocation.FFBType), ffbType);
                foreach (var s in Locations[type].Values)
                {
                    _locations.Add(s.BlkId);
                }
                return CyAutoErr.Ok;
            });

            indicies = _locations;
            return err;
        }

        public CyAutoErr GetLocation(string ffbType, int index, out Object location)
        {
            Object _location = null;
            var err = SafeCall(() =>
            {
                CyPkFFBLocation.FFBType type = (CyPkFFBLocation.FFBType)Enum.Parse(typeof(CyPkFFBLocation.FFBType), ffbType);
                _location = Locations[type][index];
                return CyAutoErr.Ok;
            });

            location = _location;
            return err;
        }
        #endregion
    }
}
