// Written from its callers (parts 022 and 033: the fitters' datasheet phase, after code generation): the design's
// datasheet information.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.Models;

namespace NorleNo.Device.FitLib.Tools
{
    public static class CyDatasheetGen
    {
        /// <summary>The file written in the working folder.</summary>
        public const string DATASHEET_INFO_FILE = "cydatasheet.xml";

        /// <summary>
        /// Writes the datasheet of each component the design uses (once a component, by name) to cydatasheet.xml in the
        /// working folder: &lt;Datasheets&gt;&lt;Component name=".." instances="n" file=".."/&gt;; a component without a
        /// datasheet is listed with no file.
        /// </summary>
        public static CyErr GenerateDatasheetInfo(CyFullDesign design, CyFitterOptions options)
        {
            try
            {
                CyLibrary library = design.ElabRoot.Project.Library;
                var components = design.FindAllElabInsts().GroupBy(inst => inst.ComponentName).OrderBy(g => g.Key, StringComparer.Ordinal)
                    .Select(g =>
                    {
                        CyComponentMaster master = library.GetComponentMaster(g.Key, design.ElabRoot.ComponentSelector);
                        string file = master != null ? master.GetFileName(CyComponentRepTypeEnums.Datasheet) : null;
                        var element = new XElement("Component", new XAttribute("name", g.Key), new XAttribute("instances", g.Count()));
                        if (file != null)
                        {
                            element.Add(new XAttribute("file", file));
                        }
                        return element;
                    });
                new XDocument(new XElement("Datasheets", components)).Save(Path.Combine(options.WorkingDir, DATASHEET_INFO_FILE));
                return CyErr.Ok;
            }
            catch (Exception e)
            {
                return new CyErr(e);
            }
        }
    }
}
