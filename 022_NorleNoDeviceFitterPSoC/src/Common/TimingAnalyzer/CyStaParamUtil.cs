/*
 * Finds a device's timing parameter XML, reads the operating conditions it offers and loads timing
 * data for one of them. GetTimingFile turns the device's StaDataFile setting into a path under the
 * install location. GetOperatingConditions reads the Condition elements and the default from that
 * file. The device overload of SelectOperatingCondition takes voltage and temperature from the
 * System design-wide settings and passes them to the overload that filters the list.
 * LoadTimingInfoForSelectedDeviceAndCond chains selection and loading, and the methods that open
 * the file turn XML and IO exceptions into CyErr results.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Xml;
using System.IO;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Systems;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal static class CyStaParamUtil
    {
        /// <summary>
        /// timingInfo stays null when selection fails; the file name the loader resolves is
        /// discarded.
        /// </summary>
        public static CyErr LoadTimingInfoForSelectedDeviceAndCond(CyPkDB db, out CyStaTimingInfo timingInfo)
        {
            timingInfo = null;

            CyStaCondition condition;
            ICyDcDevice device = db.MappedDesign.Chip.DeviceNode;
            CyErr err = SelectOperatingCondition(device, db.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.System), out condition);
            if (err.IsOk)
            {
                string filename;
                err = LoadTimingInfo(condition, device, out filename, out timingInfo);
            }

            return err;
        }

        /// <summary>
        /// Loads the timing parameters for a device.
        /// </summary>
        /// <param name="xmlStream">The XML file to load timing params from</param>
        /// <param name="condition">The operating condition from the STA data file to load</param>
        /// <param name="dev">The device for which to load parameters</param>
        /// <param name="timingParams">The loaded timing parameters</param>
        /// <returns>A result code indicating the correct Status of the request. If the status is ok,
        /// timingParams references the loaded data</returns>
        public static CyErr LoadTimingInfo(Stream xmlStream, CyStaCondition condition, ICyDcDevice dev, out CyStaTimingInfo timingParams)
        {
            timingParams = new CyStaTimingInfo();

            CyStaParamFactory paramFactory = CyPkFactory.CreateStaParamFactory(dev);
            if (paramFactory == null)
            {
                return new CyErr("Timing data loader not available for device {0}", dev);
            }

            CyErr err;
            err = timingParams.LoadTiming(xmlStream, condition, paramFactory);
            if (err.IsNotOk)
            {
                // On a failed load the partly filled object is dropped, so callers see null.
                timingParams = null;
            }
            return err;
        }
        /// <summary>
        /// Loads the timing parameters for a device.
        /// </summary>
        /// <param name="condition">The operating condition from the STA data file to load</param>
        /// <param name="device">The device for which to load parameters</param>
        /// <param name="filename">Output param. The file used, if successful</param>
        /// <param name="timingParams">The loaded timing parameters</param>
        /// <returns>A result code indicating the correct Status of the request. If the status is ok,
        /// timingParams references the loaded data</returns>
        public static CyErr LoadTimingInfo(CyStaCondition condition, ICyDcDevice device, out string filename, out CyStaTimingInfo timingParams )
        {
            timingParams = null;

            // If the file can't be resolved, the method returns before opening anything.
            CyErr err = GetTimingFile(device, out filename);
            if (err.IsNotOk)
            {
                return err;
            }

            try
            {
                // ReadFile reports failure through err; returning inside the using block still
                // disposes the stream.
                using (Stream reader = GarbeRiaFile.ReadFile(filename, out err))
                {
                    if (err.IsNotOk)
                    {
                        return err;
                    }

                    return LoadTimingInfo(reader, condition, device, out timingParams);
                }
            }
            catch (XmlException e)
            {
                return new CyErr(e);
            }
            catch (IOException e)
            {
                err = new CyErr(e);
            }

            return err;
        }

        public static CyErr GetTimingFile(ICyDcDevice device, out string filename)
        {
            filename = null;

            CyErr err = GetTimingFile(device.DeviceParams, device.PartNumber, out filename);
            if (err.IsOk)
            {
                // Path.Combine returns the configured name unchanged when it is already rooted, so
                // absolute paths in device data are kept.
                filename = Path.Combine(CyApp.GetCurrentApp().InstallLocation, filename);
            }

            return err;
        }

        /// <summary>
        /// Value device data uses for a part with no timing file; it is handled like an empty
        /// setting.
        /// </summary>
        public const string STA_DATA_FILE_NOT_EXPECTED = "<none>";

        public static CyErr GetTimingFile(CyDcDeviceParams deviceParams, string deviceName, out string filename)
        {
            filename = deviceParams.StaDataFile;
            if (filename == STA_DATA_FILE_NOT_EXPECTED)
            {
                filename = string.Empty;
            }

            if (!string.IsNullOrEmpty(filename))
            {
                return CyErr.Ok;
            }

            return new CyErr("No timing parameter file available for {0}", deviceName);
        }

        public static CyErr GetOperatingConditions(ICyDcDevice device, out string filename, out IList<CyStaCondition> conditions,
            out CyStaCondition defaultCond)
        {
            // conditions is never null on return, even if the file can't be found; defaultCond
            // stays null on any error.
            conditions = new List<CyStaCondition>();
            defaultCond = null;

            CyErr err = GetTimingFile(device, out filename);
            if (err.IsNotOk)
            {
                return err;
            }

            List<CyStaCondition> info = new List<CyStaCondition>();
            conditions = info;

            // get the list of conditions from the timing params file
            try
            {
                XmlDocument xmldoc;
                using (Stream reader = GarbeRiaFile.ReadFile(filename, out err))
                {
                    if (err.IsNotOk)
                    {
                        return err;
                    }

                    xmldoc = new XmlDocument();
                    // External resource resolution is off, so DTDs or entities the file refers to
                    // are not fetched.
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(reader);
                }

                // A missing Timing_Parameters root makes the indexer return null; the
                // NullReferenceException that follows is caught below and returned as an error.
                // Only direct child elements named Condition count.
                foreach (XmlNode node in xmldoc["Timing_Parameters"].ChildNodes)
                {
                    if (node.NodeType == XmlNodeType.Element && node.Name == "Condition")
                    {
                        conditions.Add(new CyStaCondition((XmlElement)node));
                    }
                }

                // The root's default attribute names the default condition, and the first
                // condition with that name is used.
                XmlAttribute defAttrib = xmldoc["Timing_Parameters"].Attributes["default"];
                if (defAttrib != null)
                {
                    string defaultOpCondName = defAttrib.Value;
                    for (int i = 0; i < conditions.Count; ++i)
                    {
                        if (conditions[i].Name == defaultOpCondName)
                        {
                            defaultCond = conditions[i];
                            break;
                        }
                    }
                }

                // With no default attribute or no match, the first Condition in file order becomes
                // the default, because sorting happens only afterwards.
                if (defaultCond == null && conditions.Count != 0)
                {
                    defaultCond = conditions[0];
                }

                // Sorting uses CyStaCondition's own ordering and changes only the order of the
                // returned list, not which condition is the default.
                info.Sort();
            }
            catch (XmlException e)
            {
                return new CyErr(e);
            }
            catch (IOException e)
            {
                return new CyErr(e);
            }
            catch (NullReferenceException e)
            {
                return new CyErr(e);
            }

            return err;
        }

        // Selects an appropriate operating condition based on the voltage and temperature settings, from either
        // System or the CYDEV_TEMPERATURE DWR param.
        public static CyStaCondition SelectOperatingCondition(int? actualSpeedGrade, string actualTemperature, double actualInputVoltage, IEnumerable<CyStaCondition> availableConditions)
        {
            // Keeps conditions that match the speed grade (checked only when one is given), match
            // the temperature string exactly and have an input voltage no higher than the actual
            // one. Of those it returns the highest voltage, and ties keep the earlier entry.
            // Example: actual 3.3 V with 1.8, 3.3 and 5.0 V conditions at that temperature returns
            // the 3.3 V one; actual 1.5 V returns null.
            CyStaCondition result = null;
            foreach (CyStaCondition op in availableConditions)
            {
                if (actualSpeedGrade != null)
                {
                    if (op.SpeedGrade == null)
                    {
                        continue;
                    }

                    if (op.SpeedGrade.Value != actualSpeedGrade.Value)
                    {
                        continue;
                    }
                }

                if (op.DisplayTemperature != actualTemperature)
                {
                    continue;
                }

                if (op.InputVoltage == null)
                {
                    continue;
                }

                if (CyBasic.CompareDoubles(op.InputVoltage.Value, actualInputVoltage) > 0)
                {
                    continue;
                }

                if (result != null)
                {
                    // result always has a voltage here, because a condition without one is skipped
                    // before it can be stored.
                    if (CyBasic.CompareDoubles(op.InputVoltage.Value, result.InputVoltage.Value) <= 0)
                    {
                        continue;
                    }
                }

                result = op;
            }

            return result;
        }

        public static CyErr SelectOperatingCondition(ICyDcDevice device, CySystemModel dwrSettings, out CyStaCondition result)
        {
            // result is set only when a condition fits; an empty condition list or no match
            // returns an error with result null.
            result = null;

            // whittle down the available STA conditions to those supported by Device-wide resources
            string filename;
            IList<CyStaCondition> conditions;
            CyStaCondition defaultCond;
            CyErr err = GetOperatingConditions(device, out filename, out conditions, out defaultCond);
            if (err.IsNotOk)
            {
                return err;
            }

            if (conditions.Count == 0)
            {
                return new CyErr("Empty timing parameter file");
            }

            // Look up the actual voltage and temperature in the DWR param used to drive this selection
            double inputVoltage = dwrSettings.GetPinVoltValue("VDDD");
            // The voltage falls back from the VDDD pin to VDD, then to the default condition's
            // voltage, then to 1.
            if (double.IsNaN(inputVoltage))
            {
                inputVoltage = dwrSettings.GetPinVoltValue("VDD");
            }
            if (double.IsNaN(inputVoltage))
            {
                inputVoltage = defaultCond != null && defaultCond.InputVoltage != null ? defaultCond.InputVoltage.Value : 1;
            }

            // The temperature comes from CYDEV_TEMPERATURE when that is set, otherwise from the
            // default condition's display temperature, otherwise the empty string.
            CySystemDataInfo dwrTemp = dwrSettings.GetSystemData("CYDEV_TEMPERATURE");
            string temperature = defaultCond != null ? defaultCond.DisplayTemperature : string.Empty;
            if (dwrTemp != null)
            {
                temperature = dwrTemp.Value;
            }

            // No speed grade is passed, so conditions are not filtered by speed grade.
            result = SelectOperatingCondition(null, temperature, inputVoltage, conditions);
            if (result == null)
            {
                return new CyErr("No operating condition available for voltage={0} temp={1}",
                    inputVoltage, temperature != null ? temperature : "(unknown)");
            }

            return CyErr.Ok;
        }
    }
}
