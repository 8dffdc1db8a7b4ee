using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
namespace NorleNo.CyMkParcel
{
    /// <summary>
    /// Reads one hint INI file; every list property stays null when its key is missing or empty, so
    /// callers must null-check rather than expect empty arrays.
    /// </summary>
    internal class CyHintParser 
    {        
        private const string DATASHEETS = "Datasheets";
        private const string DEVICES = "Devices";
        private const string DEPENDENCIES = "Dependencies";
        private const string PROPERTIES = "Properties";
        private const string EXTRA_SERIES = "ExtraSeries";
        private const string REMOVE_SERIES = "RemoveSeries";
        private const string OVERRIDE_SERIES = "OverrideSeries";
        private const string EXTRA_FAMILIES = "ExtraFamilies";
        private const string REMOVE_FAMILIES = "RemoveFamilies";
        private const string OVERRIDE_FAMILIES = "OverrideFamilies";
        private const string EXTRA_COMPONENTS = "ExtraComponents";
        private const string REMOVE_COMPONENTS = "RemoveComponents";
        private const string OVERRIDE_COMPONENTS = "OverrideComponents";
        private const string OVERRIDE_VISIBLE = "OverrideVisible";
        private const string EXCLUDES = "Excludes";
        private const string CODE_EXAMPLES = "CodeExamples";

        internal Dictionary<string, string> CompIniDatasheets { get { return m_compIniDatasheets; } }
        /// <summary>
        /// Null means the hint file says nothing about visibility, which is distinct from an
        /// explicit false.
        /// </summary>
        internal bool? OverrideVisible{get;private set;}
        
        internal string[] OverrideComps { get; private set; }
        internal string[] ExtraComps { get; private set; }
        internal string[] RemoveComps { get; private set; }

        /// <summary>
        /// Spelled with one "r" in the code; callers must use this name.
        /// </summary>
        internal string[] OverideSeries { get; private set; }
        internal string[] ExtraSeries { get; private set; }
        internal string[] RemoveSeries { get; private set; }

        internal string[] OverideFamilies { get; private set; }
        internal string[] ExtraFamilies { get; private set; }
        internal string[] RemoveFamilies { get; private set; }        

        internal string[] CodeExampleExcludeFiles { get; private set; }

        private Dictionary<string, string> m_compIniDatasheets = new Dictionary<string, string>();

        internal CyHintParser(CyINIFile iniFile, ICollection<string> placementKeys)
        {
            ParseHintFile(iniFile, placementKeys);
        }
        internal CyHintParser(CyINIFile iniFile)
        {
            // With no placement keys no datasheet entries are read, so CompIniDatasheets stays
            // empty.
            ParseHintFile(iniFile,new List<string>());
        }
        private void ParseHintFile(CyINIFile iniFile, ICollection<string> placementKeys)
        {
            ParseDatasheets(iniFile, placementKeys);
            ParseDependencies(iniFile);
            ParseDevices(iniFile);
            ParseProperties(iniFile);
            ParseExcludes(iniFile);            
        }
        private void ParseDevices(CyINIFile iniFile)
        {
            // Get any devices that are specified.                
            // Fill in the Device Override List if it is valid
            string deviceOverriceList = iniFile.GetValue(DEVICES, OVERRIDE_SERIES);            
            // Split keeps surrounding spaces and empty items, so "A, B," gives "A", " B" and "".
            if (!String.IsNullOrEmpty(deviceOverriceList))
                OverideSeries = deviceOverriceList.Split(',');

            // Fill in the Extended Devices List if it is valid
            string extraDevices = iniFile.GetValue(DEVICES, EXTRA_SERIES);
            if (!String.IsNullOrEmpty(extraDevices))
                ExtraSeries = extraDevices.Split(',');

            // Fill in the Remove Device List if it is valid
            string removeDeviceList = iniFile.GetValue(DEVICES, REMOVE_SERIES);
            if (!String.IsNullOrEmpty(removeDeviceList))
                RemoveSeries = removeDeviceList.Split(',');

            //  Get any families that have been specified
            // Fill in the Family Override List if it is valid
            string overrideFamilyList = iniFile.GetValue(DEVICES, OVERRIDE_FAMILIES);
            if (!string.IsNullOrEmpty(overrideFamilyList))
                OverideFamilies = overrideFamilyList.Split(',');

            // Fill in the Extended Family List if it is valid
            string extraFamilyList = iniFile.GetValue(DEVICES, EXTRA_FAMILIES);
            if (!string.IsNullOrEmpty(extraFamilyList))
                ExtraFamilies = extraFamilyList.Split(',');

            // Fill in the Remove Family List if it is valid
            string removeFamilyList = iniFile.GetValue(DEVICES, REMOVE_FAMILIES);
            if (!string.IsNullOrEmpty(removeFamilyList))
                RemoveFamilies = removeFamilyList.Split(',');
        }
                
        private void ParseDependencies(CyINIFile iniFile)
        {
            //  Get the Overriden dependency information
            //  Fill in the Component Override List if it is valid
            string overrideComponentList = iniFile.GetValue(DEPENDENCIES, OVERRIDE_COMPONENTS);
            // Comma-separated as in the device lists; entries are not trimmed, so spacing in the
            // file is kept.
            if (!String.IsNullOrEmpty(overrideComponentList))
                OverrideComps = overrideComponentList.Split(',');

            //  Get the Extended dependency information
            //  Fill in the Component Extended List if it is valid
            string extendedComponentList = iniFile.GetValue(DEPENDENCIES, EXTRA_COMPONENTS);
            if (!String.IsNullOrEmpty(extendedComponentList))
                ExtraComps = extendedComponentList.Split(',');

            //  Get the Remove dependency information
            //  Fill in the Component Remove List if it is valid
            string removeComponentList = iniFile.GetValue(DEPENDENCIES, REMOVE_COMPONENTS);
            if (!String.IsNullOrEmpty(removeComponentList))
                RemoveComps = removeComponentList.Split(',');
        }

        private void ParseDatasheets(CyINIFile iniFile, ICollection<string> placementKeys)
        {            
            foreach (string placement in placementKeys)
            {
                // Every placement gets an entry even when the file has no value for it, so the
                // dictionary holds exactly the placement keys given; a repeated key just
                // overwrites the same entry.
                m_compIniDatasheets[placement] = iniFile.GetValue(DATASHEETS, placement);
            }            
        }

        private void ParseProperties(CyINIFile iniFile)
        {
            string val = iniFile.GetValue(PROPERTIES, OVERRIDE_VISIBLE);
            if (!string.IsNullOrEmpty(val))
            {
                bool result;
                // A value that is not "true" or "false" (case-insensitive) leaves result false, so
                // an unparsable setting still sets OverrideVisible to false rather than leaving it
                // null.
                bool.TryParse(val, out result);
                OverrideVisible = result;
            }
        }
        private void ParseExcludes(CyINIFile iniFile)
        {
            string codeExampleFiles = iniFile.GetValue(EXCLUDES, CODE_EXAMPLES);
            // File names are split on commas only; names holding a comma cannot be listed.
            if (!string.IsNullOrEmpty(codeExampleFiles))
                CodeExampleExcludeFiles = codeExampleFiles.Split(',');
        }

    }
}
