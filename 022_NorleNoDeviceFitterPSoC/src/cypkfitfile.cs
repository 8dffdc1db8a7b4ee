/*
 * Pairs of static methods write and read fitter data as named sections of the fit file at
 * filePath. Each pair passes one fixed section name and one concrete type to the inherited
 * WriteToFitFile and ReadFromFitFile. Data stored by a Write method is therefore read back by its
 * partner Read method under the same name and type. Write methods return CyErr, and Read methods
 * wrap the value in CyRsltOrErr.
 */
using System.Windows;
using System.Xml.Serialization;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
 
namespace NorleNo.Device.FitterPSoC
{
    /// <summary>
    /// EC fitter file, since PSoC5 fitter file checks for the SOC file type when reading
    /// </summary>
    class CyPkFitFile : NorleNo.Device.FitLib.Models.CyFitFile
    {
        /// <summary>
        /// Section names act as keys inside the fit file. Each name is shared by one Write and one
        /// Read method, so changing a name affects both.
        /// </summary>
        private const string AnalogRouteSectionName = "ALG_ROUTE_INFO";
        private const string AnalogRtlNamesSectionName = "AnalogRtlNames";
        private const string DBDSectionName = "DBD";
        private const string PinRtlNamesSectionName = "PinRtlNames";
        /// <summary>
        /// These three are public so code outside this class can refer to these sections by name;
        /// the other names stay private.
        /// </summary>
        public const string BootloaderSectionName = "BOOTLOADER_INFO";
        public const string BootloadableSectionName = "BOOTLOADABLE_INFO";
        public const string ProjectVariationSectionName = "PROJECT_VARIATION_INFO";
        private const string CodeSharingExportSectionName = "CodeSharingExport";
        private const string CodeSharingImportSectionName = "CodeSharingImport";
        private const string PortPorSectionName = "PortPOR";
        private const string DigPhaseDlySectionName = "DigPhaseDly";

        #region analog route
        /// <summary>
        /// Analog routing results go under ALG_ROUTE_INFO, and ReadAnalogRouting asks for the same
        /// interface type.
        /// </summary>
        public static CyErr WriteAnalogRouting(string filePath, ICyAnalogRoutingResultsDB resources)
        {
            return WriteToFitFile(filePath, AnalogRouteSectionName, resources);
        }

        public static CyRsltOrErr<ICyAnalogRoutingResultsDB> ReadAnalogRouting(string filePath)
        {
            return ReadFromFitFile<ICyAnalogRoutingResultsDB>(filePath, AnalogRouteSectionName);
        }
        #endregion

        #region analog rtl
        /// <summary>
        /// Analog RTL names get their own section as a string vector.
        /// </summary>
        public static CyErr WriteAnalogRtl(string filePath, CyVector<string> resources)
        {
            return WriteToFitFile(filePath, AnalogRtlNamesSectionName, resources);
        }

        public static CyRsltOrErr<CyVector<string>> ReadAnalogRtl(string filePath)
        {
            return ReadFromFitFile<CyVector<string>>(filePath, AnalogRtlNamesSectionName);
        }
        #endregion

        #region Db

        /// <summary>
        /// The whole fitter database is written as a single DBD section.
        /// </summary>
        public static CyErr WriteFitterDB(string filePath, CyPkDB resources)
        {
            return WriteToFitFile(filePath, DBDSectionName, resources);
        }

        /// <summary>
        /// ReadFitterDB asks for CyPkDB, the type WriteFitterDB stores.
        /// </summary>
        public static CyRsltOrErr<CyPkDB> ReadFitterDB(string filePath)
        {
            return ReadFromFitFile<CyPkDB>(filePath, DBDSectionName);
        }

        #endregion

        #region pinRtlNames

        /// <summary>
        /// Pin RTL names are saved as a string-to-bool dictionary and read back with that
        /// dictionary type.
        /// </summary>
        public static CyErr WritePinRtl(string filePath, CyDictionary<string, bool> resources)
        {
            return WriteToFitFile(filePath, PinRtlNamesSectionName, resources);
        }

        public static CyRsltOrErr<CyDictionary<string, bool>> ReadPinRtl(string filePath)
        {
            return ReadFromFitFile<CyDictionary<string, bool>>(filePath, PinRtlNamesSectionName);
        }

        #endregion

        #region bootloader

        /// <summary>
        /// Bootloader and bootloadable data use separate sections, so each is read and written on
        /// its own.
        /// </summary>
        public static CyErr WriteBootloaderData(string filePath, CyBootloaderBuildData data)
        {
            return WriteToFitFile(filePath, BootloaderSectionName, data);
        }

        public static CyRsltOrErr<CyBootloaderBuildData> ReadBootloaderData(string filePath)
        {
            return ReadFromFitFile<CyBootloaderBuildData>(filePath, BootloaderSectionName);
        }

        #endregion


        #region bootloadable

        public static CyErr WriteBootloadableData(string filePath, CyBootloadableBuildData data)
        {
            return WriteToFitFile(filePath, BootloadableSectionName, data);
        }

        public static CyRsltOrErr<CyBootloadableBuildData> ReadBootloadableData(string filePath)
        {
            return ReadFromFitFile<CyBootloadableBuildData>(filePath, BootloadableSectionName);
        }

        #endregion

        #region project variation

        /// <summary>
        /// The project variation is stored as a DralaLixProjectVariation under
        /// PROJECT_VARIATION_INFO.
        /// </summary>
        public static CyErr WriteProjectVariation(string filePath, DralaLixProjectVariation data)
        {
            return WriteToFitFile(filePath, ProjectVariationSectionName, data);
        }

        public static CyRsltOrErr<DralaLixProjectVariation> ReadProjectVariation(string filePath)
        {
            return ReadFromFitFile<DralaLixProjectVariation>(filePath, ProjectVariationSectionName);
        }

        #endregion
        #region Code Sharing
        /// <summary>
        /// The code-sharing export is a string vector and the import is a string-to-string
        /// dictionary, each in its own section.
        /// </summary>
        public static CyErr WriteCodeSharingExport(string filePath, CyVector<string> data)
        {
            return WriteToFitFile(filePath, CodeSharingExportSectionName, data);
        }

        public static CyRsltOrErr<CyVector<string>> ReadCodeSharingExport(string filePath)
        {
            return ReadFromFitFile<CyVector<string>>(filePath, CodeSharingExportSectionName);
        }

        public static CyErr WriteCodeSharingImport(string filePath, CyDictionary<string, string> data)
        {
            return WriteToFitFile(filePath, CodeSharingImportSectionName, data);
        }

        public static CyRsltOrErr<CyDictionary<string, string>> ReadCodeSharingImport(string filePath)
        {
            return ReadFromFitFile<CyDictionary<string, string>>(filePath, CodeSharingImportSectionName);
        }
        #endregion
        /// <summary>
        /// Port POR modes are stored as a dictionary from an int key to CyPkIOCell.PORModes, and
        /// ReadPortPor requests that same dictionary type.
        /// </summary>
        public static CyErr WritePortPor(string filePath, CyDictionary<int, CyPkIOCell.PORModes> resources)
        {
            return WriteToFitFile(filePath, PortPorSectionName, resources);
        }

        public static CyRsltOrErr<CyDictionary<int, CyPkIOCell.PORModes>> ReadPortPor(string filePath)
        {
            return ReadFromFitFile<CyDictionary<int, CyPkIOCell.PORModes>>(filePath, PortPorSectionName);
        }

        /// <summary>
        /// A single int is stored as its own section.
        /// </summary>
        public static CyErr WriteDigitalPhaseDelay(string filePath, int resources)
        {
            return WriteToFitFile(filePath, DigPhaseDlySectionName, resources);
        }

        /// <summary>
        /// The stored int comes back wrapped in CyRsltOrErr&lt;int&gt;, read with the same section
        /// name and type used by WriteDigitalPhaseDelay.
        /// </summary>
        public static CyRsltOrErr<int> ReadDigitalPhaseDelay(string filePath)
        {
            return ReadFromFitFile<int>(filePath, DigPhaseDlySectionName);
        }
    }

}
