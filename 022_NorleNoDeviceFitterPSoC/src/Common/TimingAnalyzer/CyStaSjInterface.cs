using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Placer;
using NorleNo.Common.Db.DeviceDb;
using System.IO;
using System.Text;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Common.ProjMgmt.DWR;
using System.Diagnostics;
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Common.Db.DeviceDb.Catalog;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    /// <summary>
    /// This interface is used to drive the SoftJin static timing analysis for pPSoC3.
    /// </summary>
    /// <seealso cref="CyStaSta"/>
    /// <seealso cref="CyStaSim"/>
    internal class CyStaSjInterface
    {
        #region private specs

        /// <summary>
        /// The DALTEDOR pattern must be tried before SOFTJIN_REGEX, because a line such as "DALTEDOR-Exx-12:
        /// ..." would otherwise be handled as an ordinary STA message with the wrong file.
        /// </summary>
        private static readonly Regex SOFTJIN_DALTEDOR_REGEX = new Regex(@"^DALTEDOR-(?<type>[EWI])[a-z]+-[0-9]*:\s*(?<msg>.*)", RegexOptions.Compiled);
        private static readonly Regex SOFTJIN_REGEX = new Regex(@"^(?<type>[EWI])[a-z]+-(?<msgno>[0-9]*):\s*(?<msg>.*)", RegexOptions.Compiled);
        /// <summary>
        /// This is tried only after both STA patterns fail. It takes an optional alphanumeric
        /// prefix followed by a single E/W/I letter and digits, as in "E1203: msg" or "RTR-W5:
        /// msg".
        /// </summary>
        private static readonly Regex SOFTJIN_ROUTER_REGEX = new Regex(@"^(?:[A-Za-z0-9]+-)?(?<type>[EWI])[0-9]*:\s*(?<msg>.*)", RegexOptions.Compiled);


        private CyPkDesignMapped m_design = null;
       /// <summary>
        /// Project name
       /// </summary>
       /// <remarks>
        /// We store this so we have our own copy that we can modify.  We might have to force it into a 'safe'
        /// name.  I.e. no spaces.
        /// </remarks>
        private readonly string m_projectName;
        private CyStaModel m_model = null;
        private TextWriter m_report = null;
        private CyExternalPlacer m_placer = null;

        #endregion

        #region private properties

        private string NetlistFileName { get { return m_projectName + "_t.vh2"; } }
        private string LibFileName { get { return m_projectName + "_t.lib"; } }
        private string SdfFileName { get { return m_projectName + ".sdf"; } }
        private string DaltedorFileName
        {
            get
            {
                if (m_design.DB.TopProject == null)
                {
                    return m_projectName + ".daltedor";
                }
                else
                {
                    return m_design.DB.TopProject.GetTimingDaltedorFileName();
                }
            }
        } // DaltedorFileName

        private string ReportFileName
        {
            get
            {
                if (m_design.DB.TopProject == null)
                {
                    return m_projectName + "_timing" + ".html";
                }
                else
                {
                    return m_design.DB.TopProject.GetTimingReportName();
                }
            }
        } // ReportFileName
        
        private CyStaGraph Graph { get { return m_model.Graph; } }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="design"></param>
        /// <param name="model"></param>
        /// <param name="projectName"></param>
        public CyStaSjInterface(CyPkDesignMapped design, CyStaModel model, string projectName, TextWriter reportFile)
        {
            m_design = design;
            m_model = model;
            m_projectName = projectName;
            m_report = reportFile;
            // The external placer is created only so it can write the DALTEDOR file in
            // CreateSjInputFiles.
            m_placer = CyPkFactory.CreateExternalPlacer(design.DB, reportFile, design.DB.MappedDesign.Chip.DeviceNode);
        }

        /// <summary>
        /// Determines whether the SoftJin timing tool needs to be run.
        /// </summary>
        /// <param name="options">options object</param>
        /// <returns></returns>
        public static bool IsSjTimerEnabled(CyOptions options)
        {
            // The SoftJin timer runs unless the FT_CYSTA custom argument is set.
            return !options.IsCustomArgSet(CyP3FitOptions.FT_CYSTA);
        }

        /// <summary>
        /// Return the design name
        /// </summary>
        /// <param name="db"></param>
        public static string GetDesignName(CyPkDB db)
        {
            string designName = db.EntityName;
            if (db.TopProject != null)
            {
                designName = db.TopProject.DisplayName;
            }
            // An empty or null name from either source becomes "TopDesign".
            if (string.IsNullOrEmpty(designName))
            {
                designName = "TopDesign";
            }

            return designName;
        } // GetDesignName

        /// <summary>
        /// Prepare to invoke the SoftJin static timing analysis.
        /// </summary>
        /// <returns>a CyErr</returns>
        public CyErr CreateSjInputFiles()
        {
            CyErr err;

            // The order is .lib, then .vh2, then .sdf, then .daltedor, and the first failure stops the
            // rest. All files are written in the current directory, so a later failure can leave
            // earlier files behind.
            if ((err = CreateLibFile()).IsNotOk)
            {
                return err;
            }

            if ((err = CreateVh2File()).IsNotOk)
            {
                return err;
            }

            if ((err = CreateSdfFile()).IsNotOk)
            {
                return err;
            }

            string designName = GetDesignName(m_design.DB);

            // Without a TopProject this uses GetDesignName plus ".daltedor", but DaltedorFileName, which is
            // passed to the tool, uses m_projectName. The two names agree only when those values
            // are the same.
            string daltedorFilename = (m_design.DB.TopProject != null) ? m_design.DB.TopProject.GetTimingDaltedorFileName() : designName  + ".daltedor";
            
            using (StreamWriter daltedorWriter = new StreamWriter(daltedorFilename))
            {
                if ((err = m_placer.CreateDaltedorFile(daltedorWriter, m_model)).IsNotOk)
                {
                    return err;
                }
            }

            // err here is the result of CreateSdfFile, which is already known to be OK, unless the
            // DALTEDOR step failed above.
            return err;
        } // CreateSjInputFiles

        /// <summary>
        /// Get the device specific options needed by SoftJin
        /// </summary>
        /// <returns></returns>
        protected virtual string DeviceSpecificConditionArgs()
        {
            StringBuilder bldr = new StringBuilder();
            CyDWRMgr dwr = m_design.DB.DWRMgr;

            // There is one "-oc<pin>=value" argument per pin supply with two decimals, for example
            // " -ocVDDIO0=3.30". None are added when there is no system resource model.
            CySystemModel sysRes = dwr.GetResourceModel<CySystemModel>(CyResourceType.System);
            if (sysRes != null)
            {
                // Get Voltages from SYS dwr.
                Dictionary<string, double> pinVoltages = sysRes.RetrievePinSupplyVoltages();
                foreach (KeyValuePair<string, double> pair in pinVoltages)
                {
                    bldr.AppendFormat(" -oc{0}={1:0.00}", pair.Key, pair.Value);
                }
            }

            // <Tvmsg>filename to use when reporting STA_VIOLATION messages</Tvmsg>
            // <Tvmsg>&lt;diagdef level="error" id="STA_VIOLATION"&gt;
            // &lt;family&gt;PSoC3&lt;/family&gt;
            // &lt;message&gt;%t: In &quot;%&lt;stara%&gt;&quot;, the constraint &quot;%&lt;stac%&gt;&quot; can not be satisfied for path %n.&lt;/message&gt;
            // &lt;/diagdef&gt;&lt;/message&gt;
            //
            // &gt; 1>Error d3623: In &quot;STA_PATH&quot;, the constraint &quot;CyScript_TOP_DESIGN_PATH_4_com_external_id_4_89604950_clock_21_to_External_in_1&quot; can not be satisfied for path 4.
            // &gt; 1>external_id_4_89604950.medge_in_1 -> clock_21(forward) -> UART_1_Counter7_IntClock -> Clock_21_ff6.D -> Clock_21   [Arrival = 3.115, Required = 1.462, Minimum Slack = -1.653]
            //
            // NOTE: the gte doesn't work at all in xml, need to replace with ascii characters.

            if(CyDcUtils.IsPSoC3(dwr.SelectedDevice) || CyDcUtils.IsPSoC5(dwr.SelectedDevice))
                bldr.AppendFormat(" -Tvmsg \"{0}\"", XmlEscape(cystares.StaViolationMessageP35));	

            return bldr.ToString();
        } // DeviceSpecificConditionArgs

        private static string XmlEscape(string str)
        {
            // Quotes, angle brackets and ampersands become named entities. CR, LF and tab pass
            // through. Other control characters and anything from 127 up become hex references, so
            // 'é' is written as "&#xE9;".
            StringBuilder b = new StringBuilder(str.Length);
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                switch (ch)
                {
                    case '<':
                        b.Append("&lt;");
                        break;
                    case '>':
                        b.Append("&gt;");
                        break;
                    case '&':
                        b.Append("&amp;");
                        break;
                    case '\"':
                        b.Append("&quot;");
                        break;
                    case '\r':
                    case '\n':
                    case '\t':
                        b.Append(ch);
                        break;
                    case '\u0008':  // backspace, not valid in XML
                        b.AppendFormat("&#x{0:X};", (int)ch);
                        break;
                    default:
                        if (ch < 32 || ch >= 127)
                        {
                            b.AppendFormat("&#x{0:X};", (int)ch);
                        }
                        else
                        {
                            b.Append(ch);
                        }
                        break;
                }
            }
            return b.ToString();
        } //XmlEscape

        private string FileNameOptions()
        {
            StringBuilder bldr = new StringBuilder();
            bldr.AppendFormat(" -Tnetlist \"{0}\"", NetlistFileName);
            bldr.AppendFormat(" -Tlib \"{0}\"", LibFileName);
            bldr.AppendFormat(" -Tsdf \"{0}\"", SdfFileName);
            bldr.AppendFormat(" -daltedor \"{0}\"", DaltedorFileName);
            bldr.AppendFormat(" -Treport \"{0}\"", ReportFileName);
            return bldr.ToString();
        } // FileNameOptions

        /// <summary>
        /// Invoke the SoftJin static timing analysis.
        /// </summary>
        /// <returns></returns>
        public CyErr Run()
        {
            CyApp app = CyApp.GetCurrentApp();
            String voltageOption = null;
            String temperatureOption = null;
	        string arguments;
            CySystemModel sysRes = m_design.DB.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.System);
            if (sysRes != null)
            {
                // VDDD is tried first, then VDD. The operating condition voltage is used only when
                // neither is set, and when there is no system resource model no voltage option is
                // passed at all.
                String voltage = sysRes.GetPinVoltage("VDDD");
                if (String.IsNullOrEmpty(voltage))
                {
                    voltage = sysRes.GetPinVoltage("VDD");
                }

                if (!String.IsNullOrEmpty(voltage))
                {
                    // Use the digital power voltage from the system resource
                    voltage = String.Format(@" ""-ocVoltage={0}""",
                        voltage);

                    voltageOption = voltage;
                }
                else if (m_model.OperatingCondition.InputVoltage != null)
                {
                    // Use the operating condition voltage option
                    voltage = String.Format(@" ""-ocVoltage={0:0.0}""",
                        m_model.OperatingCondition.InputVoltage.Value);
                    voltageOption = voltage;
                }

                CySystemDataInfo temperatureInfo = sysRes.GetSystemData("CYDEV_TEMPERATURE");
                // The whole option, including its name, is wrapped in quotes, so a value
                // containing spaces stays a single argument.
                temperatureOption = String.Format(@" ""-ocTemperature={0}""",
                    (temperatureInfo != null)
                    ? temperatureInfo.Value
                    : m_model.OperatingCondition.DisplayTemperature);
            }


            string sjtimer =  System.IO.Path.Combine(app.InstallLocation, @"bin/cysjtools.exe");
            try
            {
                using (System.Diagnostics.Process p = new System.Diagnostics.Process())
                {
                    p.StartInfo.UseShellExecute = false;
			        p.StartInfo.FileName = sjtimer;

                    // A null voltageOption or temperatureOption is formatted as an empty string,
                    // so each missing option simply disappears from the command line.
                    arguments = string.Format(
                        "-p \"{0}\" -first timing -last timing -device \"{1}\"{2}{3}{4} {5}",
                        m_projectName,
                        m_design.Chip.DeviceNode.PartNumber,
                        voltageOption,
                        temperatureOption,
                        FileNameOptions(),
                        DeviceSpecificConditionArgs());

	        p.StartInfo.Arguments = arguments;

            // Optional argument for specifying the number of paths per clock group
            // Value passed directly to -Tnumpaths argument for software staticc timing
            String staNumPaths = m_design.DB.Options.GetCustomArgValue(CyP3FitOptions.FT_STA_NUM_PATHS);
            int staNumPathsInt;
            // The numpaths option is added only when the custom argument parses as an Int32. An
            // empty or malformed value is silently ignored.
            if (Int32.TryParse(staNumPaths, out staNumPathsInt))
            {
                p.StartInfo.Arguments += string.Format(" -Tnumpaths {0}", staNumPathsInt);
            }

            //DTS00595494: Environment Variables 'TCL_LIBRARY' not set for sta.exe
            //              causes sta to come up with US culture error with non-US OS locale settings.
            //              Issue with lib\tcl\init.tcl where TCL cannot format the double value -0.000 due to
            //              the default locale settings.  
            p.StartInfo.EnvironmentVariables["TCL_LIBRARY"] = Path.Combine(app.InstallLocation, @"import/sjtimer/lib/tcl8.6");

             	        // Post the messages on-the-fly
                        p.StartInfo.RedirectStandardOutput = true;
                        p.StartInfo.RedirectStandardError = true;
            	        // The handlers run on thread-pool threads, so lines from stdout and stderr
            	        // can arrive interleaved and reach the message manager concurrently.
            	        p.OutputDataReceived += (sender, e) => ProcessSjOutput(m_projectName, e);
                        p.ErrorDataReceived += (sender, e) => ProcessSjOutput(m_projectName, e);

                        p.Start();
                        // Both streams are read asynchronously so that a full stderr pipe cannot
                        // block the child process while stdout is being read.
                        p.BeginOutputReadLine();
                        p.BeginErrorReadLine();
                        // WaitForExit() with no timeout also waits for the redirected streams to
                        // reach their end, so every output line has been processed before ExitCode
                        // is checked.
                        p.WaitForExit();
                        if (p.ExitCode != 0)
                        {
                    // The failing command line is written to the report so it can be rerun by
                    // hand.
                    m_report.WriteLine(p.StartInfo.FileName + " " + p.StartInfo.Arguments);
                            return new CyErr(cystares.SubprocessFailed, new object[] { p.StartInfo.FileName, p.ExitCode });
                        }

                        return CyErr.Ok;
                    }
            }
            catch (IOException e)
            {
                // A missing or non-executable cysjtools.exe shows up as Win32Exception from Start,
                // not as IOException. Both cases give the same error.
                return new CyErr(e, cystares.ErrorRunningSubprocess, sjtimer, e.ToString());
            }
            catch (System.ComponentModel.Win32Exception e)
            {
                return new CyErr(e, cystares.ErrorRunningSubprocess, sjtimer, e.ToString());
            }
            
        } // Run

        /// <summary>
        /// Reads the soft jin output messages and echoes them to the console.
        /// If the message is a warning or error message due to setup/hold violations, the file and line number
        /// for the violation is extracted and sent along with the message to generate these warnings.
        /// </summary>
        /// <param name="e">Event args for the data received event</param>
        internal static void ProcessSjOutput(string projectName, DataReceivedEventArgs e, bool isPlacer = false)
        {
            string fileName = string.Empty;
            string line = e.Data;
            // Null data marks the end of a redirected stream, and empty lines are dropped here as
            // well.
            if (String.IsNullOrEmpty(line))  return;
            string curDir = Environment.CurrentDirectory;
            Match matches;
            if ((matches = SOFTJIN_DALTEDOR_REGEX.Match(line)).Success)
            {
                // Mapped to .daltedor for TA setup errors
                fileName = Path.Combine(curDir, projectName +".daltedor");
            }
            else if ((matches = SOFTJIN_REGEX.Match(line)).Success)
            {
                // Mapped to .rpt for TA setup errors
                string msgNo = matches.Groups["msgno"].Value;
                fileName = GetFileForStaErrorMessage(projectName, msgNo);

                // Message 1350 is reported only through its own warning. The generic E/W/I routing
                // below is skipped for it.
                if(CustomSjtimerMessage(msgNo, line, fileName))
                {
                    return;
                }
            }
            
            // matches holds the result of the last pattern tried. When the DALTEDOR test fails and the
            // STA test runs, this checks the STA result.
            if (matches.Success)
            {
                string lineInfo = line;
                if (matches.Groups["type"].Value == "E")
                {
                    sta.ExternalError(CyFitter.DsFitMsgMgr, fileName, lineInfo);
                }
                else if (matches.Groups["type"].Value == "I")
                {
                    sta.ExternalInfo(CyFitter.DsFitMsgMgr, fileName, lineInfo);
                }
                else
                {
                    sta.ExternalWarning(CyFitter.DsFitMsgMgr, fileName, lineInfo);
                }
            }
            //DTS2015061609030
            else if ((matches = SOFTJIN_ROUTER_REGEX.Match(line)).Success)
            {
                // The same output handler serves the placer and the router. isPlacer alone decides
                // which message channel receives the line.
                if (isPlacer)
                {
                    if (matches.Groups["type"].Value == "E")
                    {
                        plm.ExternalError(CyFitter.DsFitMsgMgr, line);
                    }
                    else if (matches.Groups["type"].Value == "I")
                    {
                        plm.ExternalInfo(CyFitter.DsFitMsgMgr, line);
                    }
                    else
                    {
                        plm.ExternalWarning(CyFitter.DsFitMsgMgr, line);
                    }
                }
                else
                {
                    if (matches.Groups["type"].Value == "E")
                    {
                        rtr.ExternalError(CyFitter.DsFitMsgMgr, line);
                    }
                    else if (matches.Groups["type"].Value == "I")
                    {
                        rtr.ExternalInfo(CyFitter.DsFitMsgMgr, line);
                    }
                    else
                    {
                        rtr.ExternalWarning(CyFitter.DsFitMsgMgr, line);
                    }
                }
                
            }
            else
            {
                // Lines that match no pattern are still echoed, but without a severity or a file.
                CyFitter.DsFitMsgMgr.WriteLine(line);
            }
        } // ProcessSjOutput

        /// <summary>
        /// We check all of these messages as requests come in for additional STA messages.  The goal is to move towards
        /// more standard STA formatting overall.
        /// </summary>
        private static bool CustomSjtimerMessage(string msgno, string message, string filename)
        {
            if (msgno == "1350")
            {
                sta.ExternalWarning1350(CyFitter.DsFitMsgMgr, filename, message);
                return true;
            }

            return false;
        } // CustomSjtimerMessage

        /// <summary>
        /// Return file (.daltedor,.rpt) corresponding to a message no of the form NNNN (all digits)
        /// </summary>
        /// <param name="staMsgNo"></param>
        /// <returns></returns>
        private static string GetFileForStaErrorMessage(string projectName, string staMsgNo)
        {
            string curDir = Environment.CurrentDirectory;
            string parentDir = curDir;
            try
            {
                // GetDirectoryName returns null for a root directory, so the current directory is
                // kept in that case.
                parentDir = Path.GetDirectoryName(curDir) ?? curDir;
            }
            catch (IOException)
            {
                // Eat this exception and just use the current directory.
            }
            // The .rpt file and the _timing.html report are looked up in the parent of the working
            // directory, while .daltedor is looked up in the working directory itself.
            string rpt = Path.Combine(parentDir, projectName + ".rpt");

            int msgNoInt;
            // Lines with an empty msgno, which the pattern allows, fall back to the .rpt file.
            if (!Int32.TryParse(staMsgNo, out msgNoInt))
            {
                return rpt;
            }

            string daltedor;
            switch (msgNoInt)
            {
                case 1014:
                case 1015:
                case 1016:
                case 1017:
                case 1018:
                case 1019:
                case 1020:
                case 1021:
                case 1022:
                case 1023:
                case 1024:
                case 1025:
                case 1026:
                case 1027:
                case 1028:
                case 1029:
                case 1030:
                case 1031:

                case 1201:
                case 1202:
                case 1203:
                case 1204:
                case 1205:
                case 1206:
                case 1207:
                case 1208:
                case 1209:
                case 1210:
                case 1211:
                case 1212:
                case 1213:
                case 1214:
                case 1215:
                case 1216:
                case 1217:
                case 1218:
                case 1219:
                case 1220:
                case 1221:
                case 1222:
                case 1223:
                case 1224:
                case 1225:
                case 1226:
                case 1227:
                case 1228:
                case 1229:
                case 1230:
                case 1231:
                case 1232:
                case 1233:
                case 1234:
                case 1235:
                case 1236:
                case 1237:
                case 1238:
                case 1239:
                case 1240:
                case 1241:
                case 1242:
                case 1243:
                case 1244:
                case 1245:
                case 1246:
                case 1247:
                case 1248:
                case 1249:
                case 1250:
                case 1251:
                case 1252:
                case 1253:
                case 1254:
                case 1255:
                case 1256:
                case 1257:
                case 1258:
                case 1259:
                case 1260:
                case 1261:
                case 1262:
                case 1263:
                case 1264:
                case 1265:
                case 1266:
                case 1267:
                case 1268:
                case 1269:
                case 1270:
                case 1271:
                case 1272:
                case 1273:
                case 1274:
                case 1275:
                case 1276:
                case 1277:
                case 1278:
                case 1279:
                case 1280:
                case 1281:
                case 1282:
                case 1283:
                case 1284:
                case 1285:
                case 1286:
                case 1287:
                case 1288:
                case 1289:
                case 1290:
                case 1291:
                case 1292:
                case 1293:
                case 1294:
                case 1295:
                case 1296:
                case 1297:
                case 1298:
                case 1299:
                case 1300:
                case 1301:
                case 1302:
                case 1303:
                case 1304:
                case 1305:
                case 1306:
                case 1307:
                case 1308:
                case 1309:
                case 1310:
                case 1311:
                case 1312:
                case 1313:
                case 1314:
                case 1315:
                case 1316:
                case 1317:
                case 1318:
                case 1319:
                case 1320:
                case 1321:
                case 1322:
                case 1323:
                case 1324:
                case 1325:
                case 1326:
                case 1327:
                case 1328:

                case 1362:
                case 1363:
                case 1364:

                case 1369:
                    daltedor = Path.Combine(curDir, projectName + ".daltedor");
                    return daltedor;

                case 1350:
                //NETP-667 - STA to print errors as max timeing violations into txt
                //file - String used for matching STA message was modified
                //the .txt report has same name as.sdf/.daltedor/.rpt
                case 1366:
                case 1367:
                    var html = Path.Combine(parentDir, projectName + @"_timing.html");
                    return html;
                    
                default:        // unclaimed message no errors
                    return rpt;
            }
        } // GetFileForStaErrorMessage

        public static CyErr test_CreateVh2File(CyStaDesign design, string project, string designName)
        {
            // This writes to a fixed netlist.vh2 in the current directory and overwrites any
            // existing file.
            using(StreamWriter writer = new StreamWriter("netlist.vh2"))
            {
                return CreateVh2File(design, project, designName, writer);
            }
        } // test_CreateVh2File
               
        private CyErr CreateVh2File()
        {
            // Without a TopProject, both the header's project name and the entity name fall back
            // to "TopDesign".
            string nameForProject = "TopDesign";
            string designName = "TopDesign";
            LanlaToProject project = m_design.DB.TopProject;
            if(project != null)
            {
                nameForProject = project.VirtualName;
                designName = project.DisplayName;
            }

            using(StreamWriter writer = new StreamWriter(NetlistFileName))
            {
                return CreateVh2File(Graph.StaDesign, nameForProject, designName, writer);
            }
        } // CreateVh2File

        internal static CyErr CreateVh2File(
            CyStaDesign design,
            string project,
            string designName,
            TextWriter writer)
        {
            return CreateVh2File(design, project, designName, writer, false);
        } // CreateVh2File

        internal static CyErr CreateVh2File(
            CyStaDesign design,
            string project,
            string designName,
            TextWriter writer,
            bool enableComponentAttr)
        {
            ICyPkVh2Gen vh2 = new CyPkVh2Gen(writer);

            // emit descriptive header information
            vh2.WriteComment("Project:   {0}", project);
            vh2.WriteComment("Generated: {0}", DateTime.Now.ToString());
            vh2.WriteComment(CyApp.Current.AppMarketingProductNameWithVersion);
            writer.WriteLine();

            // make sure design name doesn't conflict with any component types
            // we don't need to make sure it's unique among signals because
            // component names and signal names are in separate namespaces
            // and Verilog2 is case insensitive
            if (design.CompDefMgr.GetCompDef(designName) != null)
            {
                int suffix = 1;
                string newDesignName;
                while(true)
                {
                    newDesignName = designName + '_' + suffix.ToString();
                    if(design.CompDefMgr.GetCompDef(newDesignName) == null)
                    {
                        designName = newDesignName;
                        break;
                    }
                    suffix++;
                }
            }

            // declare the "top" component -- the design, with just its ports
            List<CyPkVh2Port> ports = new List<CyPkVh2Port>();
            foreach(KeyValuePair<CyStaSignal, CyDirection> portPair in GetTopPorts(design))
            {
                ports.Add(new CyPkVh2Port(
                    CyPkVh2Gen.EscapeIdentifier(portPair.Key.Name),
                    portPair.Value,
                    "std_ulogic"));
            }
            string topComponent = CyPkVh2Gen.EscapeIdentifier(designName);
            vh2.BeginEntity(topComponent, ports);
            // emit architecture file attributes
            foreach(KeyValuePair<string, string> attrPair in design.Attributes)
            {
                vh2.WriteAttribute("__DEFAULT__", "ENTITY", attrPair.Key, attrPair.Value);
            }
            vh2.EndEntity(topComponent);
            writer.WriteLine();

            // create top "design" structural logic
            vh2.BeginArchitecture("__DEFAULT__", topComponent);

            // declare signals
            foreach(CyStaSignal signal in design.SigMgr)
            {
                string signalName = CyPkVh2Gen.EscapeIdentifier(signal.Name);

                CySignal mappedSignal = signal.MappedSignal;

                // Do not emit analog signals, except analog clocks.
                if ((mappedSignal == null) || (!mappedSignal.IsAnalog) || (mappedSignal.IsAnalogClock))
                {
                    bool isIocellPad = false;
                    // flat netlist requires that all IOCELL pads map to top ports with same name
                    // As they are top ports, they have already been declared and can't be
                    // declared again.
                    if (mappedSignal != null)
                    {
                        if (mappedSignal.IsExternalPin)
                        {
                            isIocellPad = true;
                        }
                        else if (mappedSignal.Source != null && mappedSignal.Targets.Count == 0)
                        {
                            // ignore pad signals with 0 targets i.e. when pad is not stitched
                            CyPkCompDefIOCell iocellCompDef = mappedSignal.Source.Comp.CompDef as CyPkCompDefIOCell;
                            // An unstitched pad is recognised only when its source is the Pad port
                            // of an IOCell component definition. Any other zero-target signal is
                            // still declared.
                            isIocellPad = iocellCompDef != null && mappedSignal.Source.PortDef == iocellCompDef.Pad;
                        }
                    }

                    // Pads are skipped because GetTopPorts has already declared them as entity
                    // ports, and declaring them again as signals would duplicate the name. Their
                    // attributes are still written below.
                    if (mappedSignal == null || !isIocellPad)
                    {
                        vh2.WriteSignal(signalName, "bit");    // only writing non-analog pins
                    }
                    // write SIGNAL attributes (PROPS)
                    if (mappedSignal != null)
                    {
                        foreach (CyProp prop in mappedSignal.PropSet)
                        {
                            object value = prop.GetAs<object>();
                            vh2.WriteAttribute(
                                signalName,
                                "SIGNAL",
                                CyPkVh2Gen.EscapeIdentifier(prop.Name),
                                CyPkVh2Gen.FormatLit(value));
                        }

                        if (mappedSignal.IsGlobalClock || mappedSignal.IsGlobalControl)
                        {
                            vh2.WriteAttribute(signalName, "SIGNAL", "global_signal", "true");
                        }

                        // The naming of following attributes has nothing to do with the
                        // naming of the constants. The reason for the attributes naming
                        // to be different from the constant names is that we have already 
                        // written out tons of designs with attribute names in FM master
                        // using the current (different) attribute names. So, if we change
                        // attribute names now, we will break existing customers/designs.
                        if (mappedSignal.IsZero)
                        {
                            vh2.WriteAttribute(signalName, "SIGNAL", "GROUND", "true");
                        }
                        else if (mappedSignal.IsOne)
                        {
                            vh2.WriteAttribute(signalName, "SIGNAL", "POWER", "true");
                        }
                        else if (mappedSignal.IsConstant)
                        {
                            vh2.WriteAttribute(signalName, "SIGNAL", "constant", "true");
                        }
                    }
                }
            }


            // declare explicit components
            foreach(CyStaComp staComp in design.CompMgr)
            {
                string compName = CyPkVh2Gen.EscapeIdentifier(staComp.Name);

                // Attribute for a non-uniform-name component would be emitted as a LABEL attribute
                // because the VH2 API does not allow us to override the component name on an instance
                // the FM master also does not recognize the "lib_model" attribute.
                // For compatibility with timing negative tests, we have to match the Softjin +.lib file
                // naming convention.
                // LABEL : lib_model =  STRING : "/tmp/build_6.1.3_p0_system/fitter/simple_d_psoc3_2_t.lib/PERI_2_shiftreg4_1/medge_in_1/Rise_Count_7"
                //
                if (staComp.LibCellName != staComp.CompDefName)
                {
                    // Old attribute name, emit for compatibility.
                    vh2.WriteAttribute(compName, "LABEL",
                                       "lib_model",
                                       CyPkVh2Gen.FormatString(staComp.LibCellName));
                }

                CyPkDB db = null;
                if (staComp.MappedComp != null)
                {
                    db = staComp.MappedComp.DB as CyPkDB;
                }
                // db stays null when the component has no mapped counterpart. ShortLocation must
                // accept that case.
                string short_location = CyPkSta.ShortLocation(staComp.Location, db);
                if (!string.IsNullOrEmpty(short_location))
                {
                    vh2.WriteAttribute(compName, "LABEL", "Location", CyPkVh2Gen.FormatString(short_location));
                }
            }

            GenerateVh2Components(design, vh2, enableComponentAttr);

            // Components and their attributes have to be declared before Begin, because instances
            // can only appear in the architecture body after it.
            vh2.Begin();
            writer.WriteLine();

            foreach(CyStaComp staComp in design.CompMgr)
            {
                // build the port map for this instance
                List<KeyValuePair<string, string>> portMap = new List<KeyValuePair<string, string>>();

                foreach(CyStaPort port in staComp.Ports.Values)
                {
                    string portName = CyPkVh2Gen.EscapeIdentifier(port.Name);
                    string signalName;
                    if(port.Signal == null)
                    {
                        // Unconnected ports are mapped to the keyword open instead of being left
                        // out of the port map.
                        signalName = "open";
                    }
                    else
                    {
                        CySignal mappedSignal = port.Signal.MappedSignal;
                        bool signalIsConstant = mappedSignal != null && mappedSignal.IsConstant;
                        bool signalHasSource = port.Signal.Source != null;
                        // Only a constant with no driving source is replaced by a literal bit. A
                        // driven constant keeps its signal name because the signal is declared
                        // above.
                        if(signalHasSource || !signalIsConstant)
                        {
                            signalName = CyPkVh2Gen.EscapeIdentifier(port.Signal.Name);
                        }
                        else
                        {
                            // leave a non-connected constant out completely (converted to bit)
                            signalName = CyPkVh2Gen.FormatBit(mappedSignal.IsOne);
                        }
                    }
                    portMap.Add(new KeyValuePair<string, string>(portName, signalName));
                }

                vh2.WriteInstance(
                    CyPkVh2Gen.EscapeIdentifier(staComp.Name),
                    CyPkVh2Gen.EscapeIdentifier(staComp.CompDefName),
                    staComp.Generics,
                    portMap);

                writer.WriteLine();
            }

            vh2.EndArchitecture("__DEFAULT__");
            return CyErr.Ok;
        } // CreateVh2File

        private static void GenerateVh2Components(
            CyStaDesign design,
            ICyPkVh2Gen vh2,
            bool enableComponentAttr)
        {
            // The values are ignored. Only the distinct CompDefName keys are used, sorted below so
            // that components are declared in a stable order from run to run.
            Dictionary<string, int> compDefs = new Dictionary<string, int>();
            foreach(CyStaComp staComp in design.CompMgr)
            {
                // The value associated with the key is a dummy value
                // because we need a set of strings, but .NET doesn't
                // give us a "Set" class.
                compDefs[staComp.CompDefName] = 1;
            }

            List<string> compNames = new List<string>(compDefs.Keys);
            compNames.Sort();

            List<CyPkVh2Port> compPorts = new List<CyPkVh2Port>();
            foreach(string compName in compNames)
            {
                // This assumes every CompDefName used by an instance has a definition. A null
                // result throws on staCompDef.Name.
                CyStaCompDef staCompDef = design.CompDefMgr.GetCompDef(compName);
                string compEscName = CyPkVh2Gen.EscapeIdentifier(staCompDef.Name);

                compPorts.Clear();
                foreach(CyStaPortDef portDef in staCompDef.PortDefs)
                {
                    string portEscName = CyPkVh2Gen.EscapeIdentifier(portDef.Name);

                    // The FM master doesn't like "input" as port name, but can
                    // handle "pin_input" as port name.
                    if(portEscName == "input")
                    {
                        portEscName = "pin_input";
                    }

                    compPorts.Add(new CyPkVh2Port(
                        portEscName,
                        portDef.Direction,
                        portDef.Type));
                }

                vh2.BeginComponent(compEscName, compPorts);
                vh2.EndComponent();

                // Component attributes are written only on request. The CreateVh2File overload
                // without the flag passes false.
                if (enableComponentAttr)
                {
                // emit architecture file attributes
                foreach (KeyValuePair<string, string> attrPair in staCompDef.Attributes)
                {
                    vh2.WriteAttribute(compEscName, "COMPONENT", attrPair.Key, attrPair.Value);
                }
            }
        }
        }

        private static IList<KeyValuePair<CyStaSignal, CyDirection>> GetTopPorts(CyStaDesign design)
        {
            List<KeyValuePair<CyStaSignal, CyDirection>> topPorts = new List<KeyValuePair<CyStaSignal, CyDirection>>();

            foreach(CyStaComp staComp in design.CompMgr)
            {
                // Only "iocell" instances become top-level ports. Their names must match the pad
                // signals, which CreateVh2File skips when it declares signals.
                if(staComp.CompDefName == "iocell")
                {
                    // This is a direct cast: an iocell whose MappedComp is not a CyPkIOCell throws
                    // InvalidCastException, and a null MappedComp throws on the property access
                    // below.
                    CyPkIOCell mappedComp = (CyPkIOCell) staComp.MappedComp;
                    CyDirection direction;
                    // This is true both when input and output are used and when neither is used.
                    // Either case gives InOut, so the final else is never reached.
                    if(mappedComp.IsInputUsed == mappedComp.IsOutputUsed)
                    {
                        direction = CyDirection.InOut;
                    }
                    else if(mappedComp.IsInputUsed)
                    {
                        direction = CyDirection.Input;
                    }
                    else if(mappedComp.IsOutputUsed)
                    {
                        direction = CyDirection.Output;
                    }
                    else
                    {
                        direction = CyDirection.InOut;
                    }

                    CyStaPort padInPort = staComp.GetPort("pad_in");
                    CyStaSignal padInSignal = padInPort != null ? padInPort.Signal : null;
                    CyStaPort padOutPort = staComp.GetPort("pad_out");
                    CyStaSignal padOutSignal = padOutPort != null ? padOutPort.Signal : null;
                    // pad_out wins when both pads are connected. An iocell with neither pad
                    // connected produces no top port.
                    CyStaSignal padSignal = padOutSignal ?? padInSignal;

                    if(padSignal != null)
                    {
                        topPorts.Add(new KeyValuePair<CyStaSignal, CyDirection>(padSignal, direction));
                    }
                }
            }

            return topPorts;
        } // GetTopPorts

        private CyErr CreateSdfFile()
        {
            String filename = SdfFileName;

            try
            {
                // Only IOException becomes a CyErr. Other exceptions, such as
                // UnauthorizedAccessException, escape to the caller.
                using (StreamWriter writer = new StreamWriter(filename))
                {
                    // Need to change the line-end to 'LF'
                    writer.NewLine = "\n";

                    CySdfGenerator sdf = new CySdfGenerator(writer);

                    sdf.StartSdf(m_projectName);
                    sdf.StartBlock("CELL");
                    sdf.Block("CELLTYPE", String.Format("\"{0}\"", m_projectName));
                    sdf.Block("INSTANCE", "*");
                    List<string[]> delays = new List<string[]>();
                    foreach (CyStaSignal signal in Graph.StaDesign.SigMgr)
                    {
                        if (signal.Source != null)
                        {
                            foreach (KeyValuePair<CyStaPort, IList<CyGraphEdge<CyStaNode, CyStaEdge>>> pair in signal.Targets)
                            {
                                CyStaPort target = pair.Key;
                                IList<CyGraphEdge<CyStaNode, CyStaEdge>> edges = pair.Value;
                                string sourceName = signal.Source != null
                                    ? FullPortName(signal.Source)
                                    : String.Empty;
                                string sinkName = FullPortName(target);
                                String escapedSourceName = CySdfGenerator.EscapeSdfName(sourceName);
                                String escapedSinkName = CySdfGenerator.EscapeSdfName(sinkName);
                                // Each source-to-target pair is expected to have exactly one graph
                                // edge. More than one is reported but still emitted, and none gets
                                // a placeholder (0:0:0) delay so the pair still appears in the
                                // SDF.
                                if (edges.Count > 1)
                                {
                                    // Woa!
                                    CyApp app = CyApp.GetCurrentApp();
                                    sta.InternalWarning(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                        String.Format(cystares.SignalTooManyEdges,
                                        target.QualifiedName, PrintSignal(signal)));
                                }
                                else if (edges.Count == 0)
                                {
                                    // Woa!
                                    if (signal.Source != null)
                                    {
                                        // Constant signals are expected to have no timing edges,
                                        // so they get the zero delay without a warning.
                                        if (signal.MappedSignal == null || !signal.MappedSignal.IsConstant)
                                        {
                                            // Don't warn for Sim-Only ports, e.g. 'stall'
                                            if (!m_model.IsIgnoredPort(signal.Source) && !m_model.IsIgnoredPort(target))
                                            {
                                                CyApp app = CyApp.GetCurrentApp();
                                                sta.InternalWarning(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                                    String.Format(cystares.SignalNoEdges,
                                                    target.QualifiedName, PrintSignal(signal)));
                                            }
                                        }
                                    }

                                    delays.Add(new String[] { escapedSourceName, escapedSinkName,
                                        CySdfGenerator.Delays(0, 0, 0) });
                                }
                                // When edges.Count is 0 the zero-delay entry above is the only
                                // INTERCONNECT for this pair; when there are several edges, every
                                // one is still written even though a warning was raised.
                                foreach (CyGraphEdge<CyStaNode, CyStaEdge> edge in edges)
                                {
                                    // NOTE: +.sdf delays are in ns whereas our delays are in ps
                                    string delayStr = CySdfGenerator.Delays(edge.Data.MinDelay,
                                                                            edge.Data.MaxDelay, // Use MaxDelay, not MeanDelay
                                                                            edge.Data.MaxDelay);
                                    delays.Add(new String[] { escapedSourceName, escapedSinkName, delayStr });
                                } // foreach edge
                            } // foreach target/edge list
                        } // if there's a source
                    } // foreach signal

                    // emit pad outbound signals from edges from pad_out to top design port hd(souece):tl(sink)
                    foreach (CyStaComp staComp in Graph.StaDesign.CompMgr)
                    {
                        if (staComp.CompDefName == "iocell")
                        {
                            CyStaPort outPort = staComp.GetPort("pad_out");
                            if (outPort != null)
                            {
                                // outPort.Signal is dereferenced without a null check, so an
                                // unconnected pad_out port on an iocell throws here. The same
                                // applies to pad_in below.
                                String escapedSourceName = CySdfGenerator.EscapeSdfName(
                                      CyPkVh2Gen.EscapeIdentifier(outPort.Signal.Name));
                                String escapedSinkName = CySdfGenerator.EscapeSdfName(FullPortName(outPort));

                                delays.Add(new String[] { escapedSinkName, escapedSourceName,
                                                    CySdfGenerator.Delays(0, 0, 0) });
                            }

                            CyStaPort inPort = staComp.GetPort("pad_in");
                            if (inPort != null)
                            {
                                String escapedTargetName = CySdfGenerator.EscapeSdfName(
                                       CyPkVh2Gen.EscapeIdentifier(inPort.Signal.Name));
                                String escapedSourceName = CySdfGenerator.EscapeSdfName(FullPortName(inPort));

                                delays.Add(new String[] { escapedTargetName, escapedSourceName,
                                                   CySdfGenerator.Delays(0, 0, 0) });
                            }
                        }
                    }

                    // An empty DELAY/ABSOLUTE block is never written. When there is no
                    // interconnect, the CELL holds only CELLTYPE and INSTANCE.
                    if (delays.Count > 0)
                    {
                        sdf.StartBlock("DELAY");
                        sdf.StartBlock("ABSOLUTE");
                        foreach (String[] delay in delays)
                        {
                            sdf.Block("INTERCONNECT", delay[0], delay[1], delay[2]);
                        }
                        sdf.EndBlock();
                        sdf.EndBlock();
                    }
                    // This closes CELL. EndSdf then unwinds whatever is still open, which is the
                    // DELAYFILE block opened by StartSdf.
                    sdf.EndBlock();
                    sdf.EndSdf();
                }
            }
            catch (IOException e)
            {
                return new CyErr(e);
            }
            return CyErr.Ok;
        } // CreateSdfFile

        private static string FullPortName(CyStaPort port)
        {
            string portId = CyPkVh2Gen.EscapeIdentifier(port.Name);
            // Top-level ports have no component and use the bare escaped port name. Component
            // ports become "comp.port", matching the SDF DIVIDER.
            if (port.Comp != null)
            {
                string compId = CyPkVh2Gen.EscapeIdentifier(port.Comp.Name);
                return compId + "." + portId;
            }
            else
            {
                return portId;
            }
        } // FullPortName

        private static String PrintSignal(CyStaSignal signal)
        {
            // The array is sized from Targets.Count, so the foreach below must visit exactly that
            // many keys or the index goes out of range.
            IList<string> names = new string[signal.Targets.Count];
            int i = 0;
            foreach (CyStaPort port in signal.Targets.Keys)
            {
                names[i++] = (port != null) ? port.QualifiedName : "<null target>";
            }
            return String.Format("{0}: {1} => {{ {2} }}",
                signal.Name ?? "<unnamed signal>",
                (signal.Source != null) ? signal.Source.QualifiedName : "<null source>",
                String.Join(", ", names));
        } // PrintSignal

        private CyErr CreateLibFile()
        {
            return CyExternalPlacer.GenerateLibertyFile(m_model, m_model.Graph.StaDesign, LibFileName);
        }

        #region private CySdfGenerator

        /// <summary>
        /// Encapsulate code to write SDF files.
        /// <remarks>
        /// This code was taken from the Hierarchical Partitioning tool.
        /// </remarks>
        /// </summary>
        private class CySdfGenerator
        {
            private TextWriter m_writer;
            private int m_indent;

            public CySdfGenerator(TextWriter writer)
            {
                m_writer = writer;
            }

            public void WriteIndent()
            {
                for (int i = 0; i < m_indent; i++)
                {
                    m_writer.Write(' ');
                }
            }

            public void StartSdf(string projectName)
            {
                CyApp app = CyApp.GetCurrentApp();
                StartBlock("DELAYFILE");
                // SDF header blocks are written straight after DELAYFILE. DIVIDER and TIMESCALE (1
                // ns) control how the tool reads every INTERCONNECT name and value that follows.
                Block("SDFVERSION", @"""IEEE 1497 4.0""");
                // "s" is the sortable ISO 8601 pattern with no zone. The trailing Z is added by
                // hand, which is correct because the value is UtcNow.
                Block("DATE", String.Format(@"""{0:s}Z""", DateTime.UtcNow));
                if (projectName != null)
                {
                    Block("DESIGN", String.Format(@"""{0}""", projectName));
                }
                Block("VENDOR", String.Format(@"""{0}""", System.Windows.Forms.Application.CompanyName));
                Block("PROGRAM", String.Format(@"""{0}""", app.AppProductName));
                Block("VERSION", String.Format(@"""{0}""", app.AppVersionText));
                Block("DIVIDER", ".");
                Block("TIMESCALE", "1", "ns");
            } // StartSdf

            public void EndSdf()
            {
                // This closes every block still open, so a caller that forgot EndBlock still gets
                // balanced parentheses.
                while (m_indent > 0)
                {
                    EndBlock();
                }
            } // EndSdf

            public void Block(String name, params String[] args)
            {
                WriteIndent();
                m_writer.Write('(');
                m_writer.Write(name);
                foreach (String arg in args)
                {
                    m_writer.Write(' ');
                    m_writer.Write(arg);
                }
                m_writer.WriteLine(')');
            } // Block

            public void StartBlock(String name)
            {
                WriteIndent();
                m_writer.Write('(');
                m_writer.WriteLine(name);
                ++m_indent;
            } // StartBlock

            public void EndBlock()
            {
                // EndBlock has no guard against underflow. Calling it more often than StartBlock
                // makes m_indent negative, and WriteIndent then writes no spaces.
                --m_indent;
                WriteIndent();
                m_writer.WriteLine(')');
            } // EndBlock

            /// <summary>
            /// Formats a min:typ:max triple with three decimals. For example, Delays(0.5, 1.25, 2)
            /// returns "(0.500:1.250:2.000)".
            /// </summary>
            public static string Delays(double min, double typ, double max)
            {
                return String.Format("({0:0.000}:{1:0.000}:{2:0.000})", min, typ, max);
            }

            /// <summary>
            /// Examine if the name is a valid SDF name, and escape it if not.
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            /// <remarks>
            /// <para>Names made only of letters, digits, underscores and dollar signs are returned as they are.
            /// In other names, every character that is not a letter, digit, underscore, dollar sign or dot
            /// is preceded by a backslash.
            /// </para>
            /// </remarks>
            public static String EscapeSdfName(String name)
            {
                // An empty name matches the pattern and is returned unchanged. A null name throws
                // from Regex.IsMatch.
                if (m_validSdfName.IsMatch(name))
                {
                    return name;
                }
                else
                {
                    StringBuilder result = new StringBuilder();
                    for (int i = 0; i < name.Length; ++i)
                    {
                        char c = name[i];
                        // A dot is left unescaped because DIVIDER is declared as "." and dots
                        // separate the component from the port in names built by FullPortName. For
                        // example, "u1.q[0]" becomes "u1.q\[0\]".
                        if (!Char.IsLetterOrDigit(c) && c != '_' && c != '$' && c != '.')
                        {
                            result.Append('\\');
                        }
                        result.Append(c);
                    }
                    return result.ToString();
                }
            }

            private static readonly Regex m_validSdfName = new Regex(
                @"^[a-zA-Z0-9_$]*$",
                RegexOptions.Compiled | RegexOptions.CultureInvariant);
        }

        #endregion private CySdfGenerator
    } // class CyStaSjInterface
} // namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
