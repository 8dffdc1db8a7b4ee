/*
 * Runs static timing analysis for the fitter and writes its report. RunSta parses the timing
 * options, builds a timing model and graph, and then either hands the model to the sjtimer
 * interface or calls GenerateReport. GenerateReport sets the shared m_output formatter and
 * m_staReport, which every section method then reads, so the sections can only run inside it. Each
 * section collects paths between a source and a sink node set, groups them by clock with the
 * nested list classes, and writes a row plus a node-by-node sub-table from BuildPathTable for each
 * path. The register-to-register pass also derives a maximum frequency per clock for the Clock
 * Summary, and the XML output is turned into HTML with an XSLT stylesheet. The CODE_ANALYSIS
 * symbol keeps the SuppressMessage attributes on the nested classes in the build.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using System.Xml.Xsl;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Systems;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
	/// <summary>
	/// Handles all the settings for the timing analyzer, calls the STA main entry point.
	/// </summary>
	internal partial class CyPkSta
	{
		/// <summary>
		/// 
		/// </summary>
		/// <param name="db"></param>
		/// <param name="rptFile"></param>
		/// <param name="bitstream"></param>
		/// <param name="fileCache"></param>
		public CyPkSta(CyPkDB db, TextWriter rptFile, CyConfigBits bitstream, CyStaFileCache fileCache)
		{
			// The database, report writer and file cache are kept for the whole run; the bitstream
			// is stored only to be handed to the model factory in RunSta.
			m_db = db;
			m_reportFile = rptFile;
			m_fileCache = fileCache;

			// These defaults hold until RunSta calls ReadOptions: timing is on and path detail
			// tables are shown, while internal path nodes stay hidden.
			EnableTiming = true;
			ShowPaths = true;
			ShowInternal = false;

			Bitstream = bitstream;
		}

		/// <summary>
		/// Parses the comma-separated timing option value into the flag properties, applying
		/// options left to right, so in 'disable,enable' the later one wins. An unparsable value is
		/// reported and stored in the returned error, but the loop keeps going, so the remaining
		/// options still take effect and only the last bad option's error is returned.
		/// </summary>
		private CyErr ReadOptions()
		{
			CyApp app = CyApp.GetCurrentApp();
			CyErr err = CyErr.Ok;

			CyOptions options = m_db.Options;

			// Merely setting the timing argument turns timing on, even with an empty value; the
			// value itself can still switch it off with 'disable'.
			if (options.IsCustomArgSet(CyP3FitOptions.FT_TIMING))
			{
				EnableTiming = true;
			}

			// A missing value becomes empty and Split then yields no options; RemoveEmptyEntries
			// also drops gaps such as the one in 'nopaths,,dumpgraph'.
			string val = options.GetCustomArgValue(CyP3FitOptions.FT_TIMING) ?? String.Empty;
			string[] opts = val.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

			int tmp;

			foreach (string opt in opts)
			{
				if (opt.StartsWith("verbose:", StringComparison.Ordinal))
				{
					// Substring(8) strips the 'verbose:' prefix, so 'verbose:2' yields level 2,
					// which is enough for RunSta to create the profiling timer.
					if (Int32.TryParse(opt.Substring(8), out tmp))
					{
						VerboseLevel = tmp;
					}
					else
					{
						pft.BadArchParameter(CyFitter.DsFitMsgMgr, app.ExecutableName, "timing", opt);
						err = new CyErr(cystares.InvalidArgument, opt);
					}
				}
				else if (opt.StartsWith("routemodel:", StringComparison.Ordinal))
				{
					// Substring(11) strips the 'routemodel:' prefix; the remaining name is matched
					// to the enum ignoring case, and a name that matches no member raises
					// ArgumentException.
					string newOpt = opt.Substring(11);
					try
					{
						RouteModel = (CyPkStaRouteModelName)Enum.Parse(typeof(CyPkStaRouteModelName), newOpt, true);
					}
					catch (ArgumentException)
					{
						pft.BadArchParameter(CyFitter.DsFitMsgMgr, app.ExecutableName, "timing", opt);
						err = new CyErr(cystares.InvalidArgument, opt);
					}
				}
				else
				{
					// An option that matches none of these cases is ignored without any message.
					switch (opt)
					{
						case "enable":
							EnableTiming = true;
							// Only this explicit form sets EnableTimingExplicitly, which RunSta
							// requires before running under an operating condition that is not
							// enabled by default.
							EnableTimingExplicitly = true;
							break;

						case "disable":
							EnableTiming = false;
							break;

						case "nopaths":
							ShowPaths = false;
							break;

						case "showpaths":
							ShowPaths = true;
							break;

						// Showing internal nodes also turns paths on, because internal nodes only
						// appear in the path detail tables.
						case "showinternal":
							ShowPaths = true;
							ShowInternal = true;
							break;

						case "dumpclocks":
							DumpClocks = true;
							break;

						case "dumpgraph":
							DumpGraph = true;
							break;

						case "routecyclewarn":
							EnableRouteCycleWarning = true;
							break;

						case "noroutecyclewarn":
							EnableRouteCycleWarning = false;
							break;

						// Keeps the intermediate XML report, which GenerateReport otherwise
						// deletes after converting it to HTML.
						case "fmt:xml":
							KeepXml = true;
							break;
					}
				}
			}

			return err;
		}

		/// <summary>
		/// Main entry point. Builds the timing graph and processes the design.
		/// </summary>
		/// <returns></returns>
		public CyErr RunSta()
		{
			// Options are read first because every later step depends on the flags; a bad option
			// stops the run and returns the parse error.
			CyErr err = ReadOptions();
			if (err.IsNotOk)
			{
				return err;
			}

			string baseFileName;
			// The report name comes from the top project's timing report name without its
			// extension, else the entity name, else 'timing'. For an entity named 'top', the files
			// are top.xml and top.html in the working directory.
			if (m_db.TopProject != null)
			{
				baseFileName = Path.GetFileNameWithoutExtension(m_db.TopProject.GetTimingReportName());
			}
			else if (!String.IsNullOrEmpty(m_db.EntityName))
			{
				baseFileName = m_db.EntityName;
			}
			else
			{
				baseFileName = "timing";
			}

			string staFileNameXml = baseFileName + ".xml";
			string staFileNameHtml = baseFileName + ".html";

			// Delete any report files left over form a previous run
			CyFile.Delete(staFileNameXml);
			// Deleting before the enabled check means a disabled run also leaves no stale report
			// behind.
			CyFile.Delete(staFileNameHtml);

			if (!EnableTiming)
			{
				// Disabled timing is not an error: a notice goes to the text report and Ok is
				// returned.
				m_reportFile.WriteLine(cystares.StaDisabled);
				return CyErr.Ok;
			}

			CyProfTimer timer = null;
			// The profiling timer exists only at verbose level 2 or higher, so every later Latch
			// call is guarded by a null check.
			if (VerboseLevel >= 2)
			{
				timer = new CyProfTimer();
			}

			// Read in operating condition parameter
			CyStaCondition cond;
			// If no operating condition can be selected, the message is written to the report and
			// Ok is returned, so the caller carries on without timing results.
			err = CyStaParamUtil.SelectOperatingCondition(m_db.MappedDesign.Chip.DeviceNode, 
				m_db.DWRMgr.GetResourceModel<CySystemModel>(CyResourceType.System), out cond);
			if (err.IsNotOk)
			{
				m_reportFile.WriteLine(err.Message);
				return CyErr.Ok;
			}

			// Model is the shared state for the rest of the run. The Graph property reads through
			// it, so no section method may run before this assignment.
			Model = CyPkFactory.CreateStaModel(m_db, cond, m_db.MappedDesign.Chip.DeviceNode, 
				m_reportFile, Bitstream, m_fileCache);
			// A null model means the device has no timing model; like the other unavailable cases,
			// this returns Ok.
			if (Model == null)
			{
				m_reportFile.WriteLine(cystares.StaNotAvailable);
				return CyErr.Ok;
			}

			Model.VerboseLevel = VerboseLevel;
			Model.EnableRouteCycleWarning = EnableRouteCycleWarning;

			// The route model option only reaches models of type CyPkStaModel; any other model
			// never sees it.
			CyPkStaModel pkModel = Model as CyPkStaModel;
			if (pkModel != null)
			{
				pkModel.RouteModel = RouteModel;
			}

			// A failure to load timing parameters prints the error, any wrapped exception and a
			// summary line, then returns Ok rather than failing the fit.
			err = Model.InitTimingParams();
			if (!err.IsOk)
			{
				m_reportFile.WriteLine(err.ToString());
				if (err.WrappedException != null)
				{
					m_reportFile.WriteLine(err.WrappedException.ToString());
				}
				m_reportFile.WriteLine(cystares.UnableToLoadTimingParameters);
				return CyErr.Ok;
			}

			// A condition that is not enabled by default needs the explicit 'enable' option; the
			// implicit enable from merely setting the timing argument is not enough.
			if (!Model.OperatingCondition.EnableByDefault && !EnableTimingExplicitly)
			{
				m_reportFile.WriteLine(cystares.StaNotAvailable);
				return CyErr.Ok;
			}

			if (null != timer)
			{
				timer.Latch("Load timing parameters");
			}

			// Unlike the earlier checks, a failure to build the graph is raised as an internal
			// error and returned to the caller.
			err = Model.Build();
			if (err.IsNotOk)
			{
				CyApp app = CyApp.Current;
				pft.InternalError(app.MessageManager, app.ExecutableName, err.Message);
				return err;
			}

			if (null != timer)
			{
				timer.Latch("Build timing graph");
			}

			// With 'dumpgraph', the graph is written in dot form to timing.dot in the working
			// directory, replacing any earlier file.
			if (DumpGraph)
			{
				using (StreamWriter f = new StreamWriter("timing.dot"))
				{
					Graph.PrintDot(f);
				}
			}

			// The sjtimer run and the built-in report are alternatives; when sjtimer is enabled,
			// this method writes no XML or HTML report.
			if (CyStaSjInterface.IsSjTimerEnabled(m_db.Options))
			{
				err = RunSjtimer(timer);
			}
			else
			{
                err = GenerateReport(timer, cond, staFileNameXml, staFileNameHtml);
			}

			return err;
		}

		/// <summary>
		/// Creates the sjtimer input files and then runs the tool on the built model. A failure to
		/// create the inputs is only a warning, and the run is still attempted; the returned error
		/// is that of the run alone. On success, the report points to the design name with a
		/// '_timing.html' suffix.
		/// </summary>
		private CyErr RunSjtimer(CyProfTimer timer)
		{
			CyApp app = CyApp.GetCurrentApp();

			string designName = CyStaSjInterface.GetDesignName(m_db);

			CyStaSjInterface sjint = new CyStaSjInterface(m_db.MappedDesign, Model, designName, m_reportFile);

			CyErr err = sjint.CreateSjInputFiles();
			if (err.IsNotOk)
			{
				sta.InternalWarning(CyFitter.DsFitMsgMgr, app.ExecutableName,
					String.Format(cystares.ErrorGeneratingSjtimerInputFiles, err.Message));
			}

			if (null != timer)
			{
				timer.Latch("Generate sjtimer inputs");
			}

			err = sjint.Run();
			if (err.IsNotOk)
			{
				pft.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, err.Message);
			}
			else
			{
				m_reportFile.WriteLine(cystares.TimingReportIsIn, designName + "_timing.html");
			}

			if (null != timer)
			{
				timer.Latch("Run sjtimer");
			}

			return err;
		}

		/// <summary>
		/// Writes every report section through one formatter that feeds both the text report and
		/// the XML file, then converts the XML to HTML. If a section fails, the method returns from
		/// inside the using blocks: the XML file is closed, but no HTML is produced and the XML is
		/// left on disk.
		/// </summary>
		private CyErr GenerateReport(CyProfTimer timer, CyStaCondition condition, string staFileNameXml, string staFileNameHtml)
		{
			// Generate the raw timing reports

			CyErr err;

			using (TextWriter f = new StreamWriter(staFileNameXml))
			{
                // m_output and m_staReport are fields because every section method reads them;
                // they are usable only inside this block.
                using (m_output = CyStaReportFormatterMulti.Create(m_reportFile, f, m_db, condition))
                {
                    ((CyStaReportFormatterMulti)m_output).AllowTxtSubTable = ShowPaths;

                    m_staReport = new CyStaReport(Graph, new CyP3ClockFinder(m_db.MappedDesign), 
                        Model.DefaultClock, m_reportFile);
                    // The clock arrival map is built before anything else here; cycle detection
                    // and every section then use the source and sink nodes held by m_staReport.
                    m_staReport.CreateClockArrivalMap(DumpClocks);

                    if (null != timer)
                    {
                        timer.Latch("Detect clocks");
                    }

                    // Cycles are searched from the primary input source and the register output
                    // source, and any findings go to the text report.
                    Graph.DetectCycles(new List<CyGraphNode<CyStaNode, CyStaEdge>>() { m_staReport.SourcePi, m_staReport.SourceRegQ }, m_reportFile);

                    if (null != timer)
                    {
                        timer.Latch("Detect cycles");
                    }

                    // Write Tpd report section
                    if ((err = TpdReport()).IsNotOk)
                    {
                        return err;
                    }

                    if (null != timer)
                    {
                        timer.Latch("Compute tPD");
                    }

                    // Write Tsu report section
                    if ((err = TsuReport()).IsNotOk)
                    {
                        return err;
                    }

                    if (null != timer)
                    {
                        timer.Latch("Compute tSU");
                    }

                    // Write Clock Summary report section (part of tscs report)
                    if ((err = TscsReport(true, false)).IsNotOk)
                    {
                        return err;
                    }

                    // The clock summary pass above sends its register-to-register tables to a null
                    // writer and raises no warnings; only the next call writes those tables and
                    // the violation warnings.
                    if (null != timer)
                    {
                        timer.Latch("Compute clock summary");
                    }

                    // Write Tscs report section
                    if ((err = TscsReport(false, true)).IsNotOk)
                    {
                        return err;
                    }

                    if (null != timer)
                    {
                        timer.Latch("Compute tSCS");
                    }

                    // Write Tco report section
                    if ((err = TcoReport()).IsNotOk)
                    {
                        return err;
                    }

                    if (null != timer)
                    {
                        timer.Latch("Compute tCO");
                    }

                    // Write tOE report section
                    if ((err = ToeReport()).IsNotOk)
                    {
                        return err;
                    }

                    if (null != timer)
                    {
                        timer.Latch("Compute tOE");
                    }

                    // Write tCOE report section
                    if ((err = TcoeReport()).IsNotOk)
                    {
                        return err;
                    }

                    if (null != timer)
                    {
                        timer.Latch("Compute tCOE");
                    }

                    // The formatter is closed before the XML stream it writes to, so anything it
                    // still holds reaches the file before the transform reads the file back.
                    m_output.Close();
                    f.Close();
                }
			}

			// Convert XML file to HTML
			XslCompiledTransform trans = new XslCompiledTransform();
			// The stylesheet is loaded from the device data path, while the XML and HTML use
			// relative names and so sit in the working directory.
			string fileName = Path.Combine(CyDcPlugin.GetAppPlugin().DeviceDataPath.ToString(), "cystareport.xslt");
			trans.Load(fileName);

			using (TextReader sr = new StreamReader(staFileNameXml))
			{
				using (XmlReader reader = XmlReader.Create(sr))
				{
					using (TextWriter tw = new StreamWriter(staFileNameHtml))
					{
						trans.Transform(reader, new XsltArgumentList(), tw);
					}
				}
			}

			// Without 'fmt:xml', the XML is only an intermediate step and is removed once the HTML
			// exists.
			if (!KeepXml)
			{
				CyFile.Delete(staFileNameXml);
			}

			if (null != timer)
			{
				timer.Latch("Convert HTML report file");
			}

			return err;
		}

		/// <summary>
		/// Lists clock-to-output paths grouped by the clock at each path's source, with one
		/// sub-section per clock and inversion and rows ordered slowest first. The node set is
		/// narrowed with SetAllExceptOe before the paths are fetched, and the Start column shows
		/// the clock name.
		/// </summary>
		private CyErr TcoReport()
		{
			CyErr err = CyErr.Ok;

			m_output.BeginSection("Clock to output times");

			CyStaNodeSet set = new CyStaNodeSet(Graph, m_staReport.SourcePi, m_staReport.SinkTco, true);
			set.NodeSet.And(m_staReport.SetAllExceptOe);
			List<CyStaPath> pathlist = new List<CyStaPath>();
			m_staReport.FetchTCO(m_staReport.SetAllExceptOe, set.Source, set.Sink, pathlist);

			IList<CyStaClockPathList> list = CyStaClockPathList.PathsByClock(pathlist, true, false);

			CyTableWriter writer = m_output.CreateTableWriter("sta_tco");
			writer.AddColumn(new CyTableColumn { Name = "Start", Width = 35 });
			writer.AddColumn(new CyTableColumn { Name = "Register", Width = 35 });
			writer.AddColumn(new CyTableColumn { Name = "End", Width = 35 });
			writer.AddColumn(new CyTableColumn { Name = "Delay", Header = "Delay (ns)", Width = 10, Align = CyTableTextAlignType.Right });

			foreach (CyStaClockPathList clocklist in list)
			{
				string clockname = clocklist.Clock.Data.FullName;
				string title = String.Format("Clock to output times from clock {0}{1}", clockname,
					clocklist.IsClockInverted ? " (inverted)" : String.Empty);
				m_output.BeginSection(title);

				writer.BeginTable();

				foreach (CyStaPath path in clocklist.Paths)
				{
					writer.WriteRowSeparator();

					// For TCO, the only register is the start node

					CyStaPathNode srcreg = path.NodeList.Find(n => n.Kind == CyStaNodeKind.Register);

					// Find returns null when the path has no Register node, which leaves the
					// Register column empty; the End column is always the path's last node.
					List<string> values = new List<string>() {
						clockname,
						srcreg != null ? srcreg.Name : String.Empty,
						path.NodeList[path.NodeList.Count - 1].Name,
						FormatPeriod(path.ArrivalTime, false)
					};
					writer.WriteRowData(values, false);

					// Make sub-table for routes
					using (StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
					{
						// Each path's detail is rendered into a string and then read back and
						// inserted under its row. The last InsertSubTable argument equals the
						// index of the table's final column in every section (3 here, for four
						// columns).
						CyTableWriter sub = BuildPathTable(path, writer, sw);
						using (StringReader tr = new StringReader(sw.ToString()))
						{
							writer.InsertSubTable(sub, tr, 0, 3);
						}
					}
				}

				writer.EndTable();

				m_output.EndSection();
			}

			m_output.EndSection();
			return err;
		}

		/// <summary>
		/// Lists setup paths from primary inputs to register data pins, grouped by destination
		/// clock. PathsByClock drops paths whose sink clock equals their source clock. Async
		/// violations are raised as warnings in a separate pass before any table is written.
		/// </summary>
		private CyErr TsuReport()
		{
			CyErr err = CyErr.Ok;

			m_output.BeginSection("Setup times");

			CyStaNodeSet set = new CyStaNodeSet(Graph, m_staReport.SourcePi, m_staReport.SinkRegD, false);
			set.NodeSet.And(m_staReport.SetAllExceptOe);

			IEnumerable<CyStaPath> tsu = m_staReport.FetchTSU(set.NodeSet, set.Source, set.Sink);
			IList<CyStaClockPathList> list = CyStaClockPathList.PathsByClock(tsu, false, true);

			CyTableWriter writer = m_output.CreateTableWriter("sta_tsu");
			writer.AddColumn(new CyTableColumn { Name = "Start", Width = 35 });
			writer.AddColumn(new CyTableColumn { Name = "Register", Width = 35 });
			writer.AddColumn(new CyTableColumn { Name = "Clock", Width = 35 });
			writer.AddColumn(new CyTableColumn { Name = "Delay", Header = "Delay (ns)", Width = 10, Align = CyTableTextAlignType.Right });

			CyApp app = CyApp.GetCurrentApp();

			// Warnings
			foreach (CyStaClockPathList clocklist in list)
			{
				// foreach casts each element to CyStaPathTsu, so a path of another type would
				// throw InvalidCastException.
				foreach (CyStaPathTsu path in clocklist.Paths)
				{
					if (path.Violation == CyStaViolationType.Async)
					{
						// The sink register is taken as the third node from the end, the same
						// index the table rows and the register-to-register report use.
						CyStaPathNode sinkreg = path.NodeList[path.NodeList.Count - 3];
						// Use sink clock since the one that is reported here is the clock
						// it is propagated to, not the one that it is propagated from.
						sta.AsyncClocks(CyFitter.DsFitMsgMgr,
							app.ExecutableName,
							path.NodeList[0].Name,
							path.NodeList[0].Name,
							path.SinkClock != null ? path.SinkClock.Data.FullName : String.Empty,
							sinkreg.Name);
					}
				}
			}

			foreach (CyStaClockPathList clocklist in list)
			{
				string clockname = clocklist.Clock.Data.FullName;
				string title = String.Format("Setup times to clock {0}{1}", clockname,
					clocklist.IsClockInverted ? " (inverted)" : String.Empty);
				m_output.BeginSection(title);

				writer.BeginTable();

				foreach (CyStaPathTsu path in clocklist.Paths)
				{
					writer.WriteRowSeparator();

					CyStaPathNode sinkreg = path.NodeList[path.NodeList.Count - 3];

					// Start is the first path node, and the Clock column repeats the group's clock
					// name.
					List<string> values = new List<string>() {
						path.NodeList[0].Name,
						sinkreg.Name,
						clockname,
						FormatPeriod(path.ArrivalTime, false)
					};
					writer.WriteRowData(values, false);

					// Make sub-table for routes
					using (StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
					{
						CyTableWriter sub = BuildPathTable(path, writer, sw);
						using (StringReader tr = new StringReader(sw.ToString()))
						{
							writer.InsertSubTable(sub, tr, 0, 3);
						}
					}
				}

				writer.EndTable();

				m_output.EndSection();
			}

			m_output.EndSection();
			return err;
		}

		/// <summary>
		/// Lists pin-to-pin combinational delays as one flat table sorted by CompareTpd. When there
		/// are no paths, no table is begun and the section stays empty.
		/// </summary>
		private CyErr TpdReport()
		{
			CyErr err = CyErr.Ok;

			m_output.BeginSection("Propagation delays");

			// Find all routes
			CyStaNodeSet set = new CyStaNodeSet(Graph, m_staReport.SourcePi, m_staReport.SinkPo, false);
			set.NodeSet.And(m_staReport.SetAllExceptOe);
			List<CyStaPath> pathlist = new List<CyStaPath>();
			m_staReport.FetchSimple(set.NodeSet, set.Source, set.Sink, false, pathlist);

			// Sort list by start/stop pin
			pathlist.Sort(CompareTpd);

			CyTableWriter writer = m_output.CreateTableWriter("sta_tpd");
			writer.AddColumn(new CyTableColumn { Name = "Start", Width = 53 });
			writer.AddColumn(new CyTableColumn { Name = "End", Width = 53 });
			writer.AddColumn(new CyTableColumn { Name = "Delay", Header = "Delay (ns)", Width = 10, Align = CyTableTextAlignType.Right });

			if (pathlist.Count > 0)
			{
				writer.BeginTable();

				foreach (var path in pathlist)
				{
					// Start shows the second path node and End the last one; the delay is the
					// path's total arrival time.
					List<string> values = new List<string>() {
						path.NodeList[1].Name,
						path.NodeList[path.NodeList.Count - 1].Name,
						FormatPeriod(path.ArrivalTime, false)
					};
					writer.WriteRowSeparator();
					writer.WriteRowData(values, false);

					// Make sub-table for routes
					using (StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
					{
						CyTableWriter sub = BuildPathTable(path, writer, sw);
						using (StringReader tr = new StringReader(sw.ToString()))
						{
							writer.InsertSubTable(sub, tr, 0, 2);
						}
					}
				}

				writer.EndTable();
			}

			m_output.EndSection();
			return err;
		}

		/// <summary>
		/// Provides details of a setup violation
		/// </summary>
		private void GenerateTscsWarningMessages(CyStaPathTscs path)
		{
			CyApp app = CyApp.GetCurrentApp();

			// Warnings are raised only for violations that no synchronizer masks; Hold and any
			// other kind fall to the default case and produce no message.
			if (path.Violation != CyStaViolationType.None && !path.IsSynchronized)
			{
				switch (path.Violation)
				{
					case CyStaViolationType.Async:
						sta.AsyncClocks(CyFitter.DsFitMsgMgr, app.ExecutableName,
							path.SourceClock.Data.FullName, path.NodeList[1].Name,
							path.SinkClock.Data.FullName, path.NodeList[path.NodeList.Count - 3].Name);
						break;

					case CyStaViolationType.Setup:
						sta.SetupViolation(CyFitter.DsFitMsgMgr, app.ExecutableName,
							path.SourceClock.Data.FullName, path.NodeList[1].Name,
							path.SinkClock.Data.FullName, path.NodeList[path.NodeList.Count-3].Name);
						break;

					case CyStaViolationType.ClockSkew:
						// Create warning messages
						CyGraphNode<CyStaNode, CyStaEdge> clock = path.EffectiveClock ?? path.SinkClock;
						double period = GetClockPeriodNs(clock);
						string clockFreq = "UNKNOWN";
						if (period > 1e-6)
						{
							clockFreq = FormatPeriod(period, true);
						}
						sta.SkewTooLarge(CyFitter.DsFitMsgMgr, app.ExecutableName, 
							path.SourceClock.Data.FullName, path.NodeList[1].Name,
							path.SinkClock.Data.FullName, path.NodeList[path.NodeList.Count-3].Name,
							FormatPeriod(path.Skew, true),
							clockFreq);
						break;

					default:
						break;
				}
				// Handle warnings here, not in violation determination
			}
		}

		/// <summary>
		/// Gives the shortest clock period a register-to-register path allows: the arrival time,
		/// clamped at zero, doubled when exactly one of the two clocks is inverted. For example, an
		/// 8 ns arrival with only the source inverted gives 16 ns, shown as 62.500 MHz.
		/// </summary>
		private static double TscsMinPeriod(CyStaPath tscsPath)
		{
			// Get clock to clock arrival
			double t = Math.Max(0, tscsPath.ArrivalTime);
			// Get clock period (allowed delays are half frequency for opposite edge clocks)
			double tclk = t;
			if (tscsPath.IsSourceClockInverted != tscsPath.IsSinkClockInverted)
			{
				tclk *= 2;
			}
			return tclk;
		}

		/// <summary>
		/// Keeps, for each clock, the largest period seen, which comes from its slowest path and so
		/// sets its lowest max frequency. Null clocks and periods under 1e-6 are skipped; periods
		/// of 10, 16 and then 12 for one clock leave 16.
		/// </summary>
		private static void TscsSetMinPeriod(IDictionary<CyGraphNode<CyStaNode, CyStaEdge>, double> dict, 
			CyGraphNode<CyStaNode, CyStaEdge> clock, double period)
		{
			if (clock == null || period < 1e-6)
			{
				return;
			}
			if (!dict.ContainsKey(clock))
			{
				dict.Add(clock, period);
			}
			else if (period > dict[clock])
			{
				dict[clock] = period;
			}
		}

		/// <summary>
		/// Walks register-to-register paths grouped by destination clock, then by source clock.
		/// With isClockSummary set, no sections are opened and the tables go to TextWriter.Null, so
		/// the pass only fills the local period dictionary and then writes the Clock Summary.
		/// Otherwise it writes the tscs sections. reportViolations decides only whether warnings
		/// are raised.
		/// </summary>
		private CyErr TscsReport(bool isClockSummary, bool reportViolations)
		{
			CyErr err = CyErr.Ok;

			if (!isClockSummary)
			{
				m_output.BeginSection("Register-to-register times");
			}

			// We need to return the maximum clock frequency calculated from all the paths.
			// We can restrict the max frequency calculation to just the CLOCK or EFFECTIVE_CLOCK nodes that a path are
			// using, or the source and destination clocks it is using. This will be the SourceRegQ and SinkRegD nodes
			// that the path uses.
			// Additionally, we need to calculate the max clock frequency even if there are not results for a given clock,
			// for example in the case that there are no paths directly connected between a source and destination clock.
			// In that case, the max frequency would be N/A since there are clocks in the design, but no routes
			// connecting them.
			Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, double> dict = new Dictionary<CyGraphNode<CyStaNode, CyStaEdge>, double>();

			CyStaNodeSet set = new CyStaNodeSet(Graph, m_staReport.SourceRegQ, m_staReport.SinkRegD, false);
			set.NodeSet.And(m_staReport.SetAllExceptOe);

			List<CyStaPath> pathlist = new List<CyStaPath>();
			m_staReport.FetchTSCS(set.NodeSet, set.Source, set.Sink, pathlist);

			IList<CyStaClockPathListTscs> list = CyStaClockPathListTscs.PathsByClock(pathlist);

			// Columns are set up for both writers, so rows and sub-tables are built the same way
			// in either mode.
			CyTableWriter writer = isClockSummary
				? new CyTableWriterText(TextWriter.Null)
				: m_output.CreateTableWriter("sta_tscs");
			// The indent of 3 is also used to align the 'Affected clock' line added to source
			// clock titles below.
			writer.Indent = 3;
			writer.AddColumn(new CyTableColumn { Width = 35, Name = "Start" });
			writer.AddColumn(new CyTableColumn { Width = 35, Name = "End" });
			writer.AddColumn(new CyTableColumn { Width = 11, Name = "Period", Header = "Period (ns)", Align = CyTableTextAlignType.Right });
			writer.AddColumn(new CyTableColumn { Width = 11, Name = "MaxFreq", Header = "Max Freq", Align = CyTableTextAlignType.Right });
			writer.AddColumn(new CyTableColumn { Width = 11, Name = "Frequency", Align = CyTableTextAlignType.Right });
			writer.AddColumn(new CyTableColumn { Width = 10, Name = "Violation" });

			foreach (CyStaClockPathListTscs clocklist in list)
			{
				// A null destination clock groups asynchronous paths under the title ASYNC; the
				// actual frequency is added only to the extended title, and only when the period
				// is known.
				CyGraphNode<CyStaNode, CyStaEdge> destClock = clocklist.DestClock;
				string destClockName = String.Format("Destination clock {0}{1}",
					(destClock != null) ? destClock.Data.FullName : "ASYNC",
					clocklist.IsDestClkInverted ? " (inverted)" : String.Empty);

				string destClockNameExtended = destClockName;
				double destFreqNumber = GetClockPeriodNs(destClock);
				if (destFreqNumber > 1e-6)
				{
					string freq = FormatFrequency(destFreqNumber, true);
					destClockNameExtended += String.Format(" (Actual freq: {0})", freq);
				}

				if (!isClockSummary)
				{
					m_output.BeginSection(destClockName, destClockNameExtended);
				}

				foreach (KeyValuePair<string, CyStaClockPathList> entry in clocklist.PathsBySourceClk)
				{
					CyStaClockPathList sourcelist = entry.Value;
					CyGraphNode<CyStaNode, CyStaEdge> sourceClock = sourcelist.Clock;

					string sourceClockName = String.Format("Source clock {0}{1}",
						(sourceClock != null) ? sourceClock.Data.FullName : "ASYNC",
						sourcelist.IsClockInverted ? " (inverted)" : String.Empty);
					string sourceClockNameExtended = sourceClockName;
					double sourceFreqNumber = GetClockPeriodNs(sourceClock);
					if (sourceFreqNumber > 1e-6)
					{
						string freq = FormatFrequency(sourceFreqNumber, true);
						sourceClockNameExtended += String.Format(" (Actual freq: {0})", freq);
					}

					// Paths[0] always exists, because a source group is created only when a path
					// is added to it; the effective clock of that first path stands for the whole
					// group.
					CyGraphNode<CyStaNode, CyStaEdge> effectiveClock = ((CyStaPathTscs)sourcelist.Paths[0]).EffectiveClock;
					string effectiveFreq = String.Empty;
					if (effectiveClock != null)
					{
						double freq = GetClockPeriodNs(effectiveClock);
						// When the effective clock differs from the source clock, the extended
						// title gets a new line, indented to the writer's indent, that names it.
						if (effectiveClock != sourceClock)
						{
							sourceClockNameExtended += Environment.NewLine;
							for (int j = 0; j < writer.Indent; ++j)
							{
								sourceClockNameExtended += ' ';
							}
							sourceClockNameExtended += String.Format("Affected clock: {0}", effectiveClock.Data.FullName);
						}
						if (freq > 1e-6)
						{
							effectiveFreq = FormatFrequency(freq, true);
							if (effectiveClock != sourceClock)
							{
								sourceClockNameExtended += String.Format(" (Actual freq: {0})", effectiveFreq);
							}
						}
					}

					if (reportViolations)
					{
						// Only generate warnings if generating the entire report,
						// not just the clock summary
						foreach (CyStaPathTscs path in sourcelist.Paths)
						{
							GenerateTscsWarningMessages(path);
						}
					}

					if (!isClockSummary)
					{
						m_output.BeginSection(sourceClockName, sourceClockNameExtended, writer.Indent);
					}

					writer.BeginTable();

					foreach (CyStaPathTscs path in sourcelist.Paths)
					{
						double destClkTime = Math.Max(0, path.ArrivalTime);
						// Default to no frequency
						string maxfreq = String.Empty;
						// A path with arrival 0 or less gives a period of 0, so FormatFrequency
						// returns the infinity text from Double.ToString; such a path skips the
						// blanking below.
						maxfreq = FormatFrequency(TscsMinPeriod(path), true);

						// Violation can be masked by synchronizer so do it after routes are checked
						// In case path is masked by a synchronizer, display a value indicating this,
						// but do not override the max frequency calculation
						string violation = path.ViolationString;
						if (path.Violation != CyStaViolationType.None && path.IsSynchronized)
						{
							violation = "SYNC";
						}

						// If there is a known delay, adjust by clock period and compute frequency
						if (destClkTime > 1e-6)
						{
							// Same rule as TscsMinPeriod: an 8 ns arrival between one inverted and
							// one plain clock gives 16 ns.
							double t = destClkTime;
							if (path.IsSourceClockInverted ^ path.IsSinkClockInverted)
							{
								t *= 2;
							}
							// Only paths with no async, hold or skew violation and no synchronizer
							// constrain the clocks, so setup violations still count. Each counted
							// path updates the source, sink and effective clock, and a null
							// effective clock is skipped by TscsSetMinPeriod.
							if (path.Violation != CyStaViolationType.Async
								&& path.Violation != CyStaViolationType.Hold
								&& path.Violation != CyStaViolationType.ClockSkew
								&& !path.IsSynchronized)
							{
								// Compute the max frequency; both the source and destination clocks impose max frequency requirements
								TscsSetMinPeriod(dict, path.SourceClock, t);
								TscsSetMinPeriod(dict, path.SinkClock, t);
								TscsSetMinPeriod(dict, effectiveClock, t);
							}
							else
							{
								// Don't report max frequency since the delay is known and wrong
								maxfreq = String.Empty;
							}
						}

						// The columns are the second path node, the third node from the end, the
						// clamped arrival time, the max frequency, the group's effective clock
						// frequency and the violation text.
						List<string> data = new List<string>()
						{
							path.NodeList[1].Name,
							path.NodeList[path.NodeList.Count - 3].Name,
							FormatPeriod(destClkTime, false),
							maxfreq,
							effectiveFreq,
							violation
						};
						writer.WriteRowSeparator();
						writer.WriteRowData(data, false);

						using (StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
						{
							CyTableWriter sub = BuildPathTable(path, writer, sw);
							using (StringReader tr = new StringReader(sw.ToString()))
							{
								writer.InsertSubTable(sub, tr, 0, 5);
							}
						}
					}

					writer.EndTable();

					if (!isClockSummary)
					{
						m_output.EndSection(writer.Indent);
					}
				}

				if (!isClockSummary)
				{
					m_output.EndSection();
				}
			}

			if (isClockSummary)
			{
				// Clocks that no path constrains are added from AllClocks so they still appear
				// with N/A; the list is then sorted by full name with culture-sensitive
				// String.Compare.
				List<CyGraphNode<CyStaNode, CyStaEdge>> clocklist = new List<CyGraphNode<CyStaNode, CyStaEdge>>(dict.Keys);
				// Add any CLOCKS that are unknown, and thus did not get added to the dict
				foreach (CyGraphNode<CyStaNode, CyStaEdge> node in m_staReport.AllClocks)
				{
					if (!dict.ContainsKey(node))
					{
						clocklist.Add(node);
					}
				}
				clocklist.Sort((a, b) => String.Compare(a.Data.FullName, b.Data.FullName));

				// The Clock Summary section is left out entirely when the clock list is empty.
				if (clocklist.Count != 0)
				{
					m_output.BeginSection("Clock Summary");

					writer = m_output.CreateTableWriter("sta_clocksummary");
					writer.AddColumn(new CyTableColumn { Name = "Clock", Width = 40 });
					writer.AddColumn(new CyTableColumn { Name = "ActualFreq", Header = "Actual Freq", Width = 11, Align = CyTableTextAlignType.Right });
					writer.AddColumn(new CyTableColumn { Name = "MaxFreq", Header = "Max Freq", Width = 11, Align = CyTableTextAlignType.Right });
					writer.AddColumn(new CyTableColumn { Name = "Violation", Width = 10 });
					writer.BeginTable();
					foreach (CyGraphNode<CyStaNode, CyStaEdge> node in clocklist)
					{
						string actual = "UNKNOWN";
						double actualperiod = GetClockPeriodNs(node);
						if (actualperiod > 1e-6)
						{
							actual = FormatFrequency(actualperiod, true);
						}
						string maxfreq = "N/A";
						double maxperiod = -1;
						// TryGetValue sets maxperiod to 0 when the clock is absent, which the 1e-6
						// tests below treat as unknown.
						if (dict.TryGetValue(node, out maxperiod))
						{
							if (maxperiod >= 1e-6)
							{
								maxfreq = FormatFrequency(maxperiod, true);
							}
						}
						string violation = string.Empty;
						// Flags a clock whose actual period is shorter than the period its paths
						// require: an actual 10 ns (100 MHz) against a required 16 ns (62.5 MHz)
						// is a VIOLATION.
						if (actualperiod > 1e-6 && maxperiod > 1e-6 && actualperiod < maxperiod)
						{
							violation = "VIOLATION";
						}

						writer.WriteRowSeparator();

						string instname = node.Data.FullName;
						CyStaComp staComp = node.Data.Comp;
						// The component name, definition name and node extension are appended only
						// when the node has both clock info and a component.
						if (null != node.Data.ClockInfo && null != staComp)
						{
							instname += String.Format(" ({0}:{1}{2})", staComp.Name, staComp.CompDefName, node.Data.Extension);
						}

						writer.WriteRowData(new List<string> { instname, actual, maxfreq, violation }, false);
						// Each summary row is also passed to the database's data reporter with the
						// max frequency and violation text as displayed.
						m_db.DataReporter.RecordStaClock(maxfreq, violation);
					}
					writer.EndTable();
					m_output.EndSection();
				}
			}
			else
			{
				// Only the full pass opened the Register-to-register section, so only that pass
				// closes it here; the summary pass has already closed its own section.
				m_output.EndSection();
			}

			return err;
		}

		/// <summary>
		/// Format a period as a string, optionally appending the unit suffix.
		/// </summary>
		/// <param name="period">Value in units of nanoseconds.</param>
		/// <param name="showUnit">Flag to control appending of unit suffix.</param>
		/// <returns>Formatted string.</returns>
		private static string FormatPeriod(double period, bool showUnit)
		{
			// Uses the current culture with three decimals, so 12.3456 becomes '12.346', or
			// '12,346' under a culture that uses a decimal comma.
			return String.Format(System.Globalization.CultureInfo.CurrentCulture,
				showUnit ? "{0:0.000} ns" : "{0:0.000}", period);
		}

		/// <summary>
		/// Format a frequency as a string, optionally appending the unit suffix.
		/// </summary>
		/// <param name="period">Value in units of nanoseconds.</param>
		/// <param name="showUnit">Flag to control appending of unit suffix.</param>
		/// <returns>Formatted string.</returns>
		private static string FormatFrequency(double period, bool showUnit)
		{
			// Converts a period in ns to MHz as 1000 / period, so 10 ns gives '100.000 MHz'. A
			// negative period, such as the -1 from GetClockPeriodNs, gives UNKNOWN; zero gives
			// infinity, returned as bare Double.ToString text with no unit.
			if (period < 0.0)
				return "UNKNOWN";

			double val = 1000 / period;
			if (Double.IsInfinity(val) || Double.IsNaN(val))
			{
				return val.ToString();
			}
			return String.Format(System.Globalization.CultureInfo.CurrentCulture,
				showUnit ? "{0:0.000} MHz" : "{0:0.000}", val);
		}

		/// <summary>
		/// Scales ActualPeriod by 1e-6 to get the value every caller treats as nanoseconds, so an
		/// ActualPeriod of 20,000,000 gives 20. A missing clock or missing clock info returns -1,
		/// which callers catch with their '&gt; 1e-6' tests.
		/// </summary>
		private double GetClockPeriodNs(CyGraphNode<CyStaNode, CyStaEdge> clock)
		{
			if (null != clock && null != clock.Data.ClockInfo)
			{
				return (clock.Data.ClockInfo.ActualPeriod) * 1e-6;
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Builds the compact location text for path sub-tables: an IO box as 'P{port}[{IoId}]', a
		/// UDB as 'U(row,col)' and a fixed block as 'F(type,id)'; port 2 with IoId 5 gives 'P2[5]'.
		/// Anything else falls back to Convert.ToString, which turns the null location of route
		/// rows into an empty string.
		/// </summary>
		internal static string ShortLocation(CyLocation location, CyPkDB db)
		{
			if (location is CyPkIOBoxLocation)
			{
				CyPkIOBoxLocation iob = (CyPkIOBoxLocation)location;
				// Use unmapped port when possible
				int port = (db != null) ? db.MappedDesign.Chip.GetRealPortId(iob.PortId) : iob.PortId;
				return String.Format(System.Globalization.CultureInfo.InvariantCulture, "P{0}[{1}]", port, iob.IoId);
			}
			else if (location is CyPkUdbLocation)
			{
				CyPkUdbLocation udb = (CyPkUdbLocation)location;
				return String.Format(System.Globalization.CultureInfo.InvariantCulture, "U({0},{1})", udb.RowId, udb.ColId);
			}
			else if (location is CyPkFFBLocation)
			{
				CyPkFFBLocation ffb = (CyPkFFBLocation)location;
				string blockType = ffb.BlkType.ToString();
				return String.Format(System.Globalization.CultureInfo.InvariantCulture, "F({0},{1})", blockType, ffb.BlkId);
			}
			else
			{
				return Convert.ToString(location, System.Globalization.CultureInfo.InvariantCulture);
			}
		}

		/// <summary>
		/// Renders one path node by node as a sub-table of parent, written into stream. Node 0 only
		/// seeds the comparison, so rows start at index 1. Hidden nodes are skipped unless
		/// ShowInternal is set, and each row's Delay is measured from the previous printed node, so
		/// skipped delays fold into the next row. For example, printed at 2.0, skipped at 3.1 and
		/// printed at 4.5 gives Delay 2.500 and Total 4.500.
		/// </summary>
		private CyTableWriter BuildPathTable(CyStaPath path, CyTableWriter parent, TextWriter stream)
		{
			CyStaPathNode currnode = path.NodeList[0];
			// lastcomp holds the component of the previous node, printed or not, so that rows
			// inside the same cell can be told apart from the rest.
			string lastcomp = currnode.StaNode != null ? currnode.StaNode.Data.Comp.Name : null;

			// A path that ends on a PadDst node counts as an IO path, which keeps its
			// second-to-last node visible.
			bool isIoPath = path.NodeList.Count > 1 && path.NodeList[path.NodeList.Count - 1].Kind == CyStaNodeKind.PadDst;

			CyTableWriter writer = parent.CreateSubTable(stream, "sta_path");
			writer.AddColumn(new CyTableColumn { Name = "Type", Width = 5 });
			writer.AddColumn(new CyTableColumn { Name = "Location", Width = 16 });
			writer.AddColumn(new CyTableColumn { Name = "Instance", Header = "Instance/Net", Width = 30 });
			writer.AddColumn(new CyTableColumn { Name = "Source", Width = 15 });
			writer.AddColumn(new CyTableColumn { Name = "Destination", Width = 15 });
			writer.AddColumn(new CyTableColumn { Name = "Delay", Header = "Delay (ns)", Width = 10, Align = CyTableTextAlignType.Right });
			writer.AddColumn(new CyTableColumn { Name = "Total", Header = "Total (ns)", Width = 10, Align = CyTableTextAlignType.Right });
			writer.BeginTable();
			writer.WriteRowSeparator();

			string netname = null;
			for (int i = 1; i < path.NodeList.Count; ++i)
			{
				CyStaPathNode node = path.NodeList[i];
				// A node stays visible if it is the last node, a pad, an input, a register pin, a
				// clock, an output, a node with a port, or the second-to-last node of an IO path;
				// every other node is hidden unless ShowInternal is set.
				bool hidecomp = true;
				// For the PI, output pad, and PO kind do not annotate them
				if (i == path.NodeList.Count - 1
					|| node.Kind == CyStaNodeKind.PadDst
					|| node.Kind == CyStaNodeKind.Pi
					|| node.Kind == CyStaNodeKind.RegClock
					|| node.Kind == CyStaNodeKind.Po
					|| node.Kind == CyStaNodeKind.RegD
					|| node.Kind == CyStaNodeKind.RegQ
					|| (node.StaNode != null && node.StaNode.Data.Port != null)
					// Special case of IO path third to last element that is terminal
					|| (isIoPath && i == path.NodeList.Count - 2))
				{
					hidecomp = false;
				}

				CyLocation loc = null;
				string typestring = String.Empty;

				string fullname = null;
				if (node.StaNode != null && node.StaNode.Data.Comp != null)
				{
					fullname = node.StaNode.Data.Comp.Name;
					typestring = fullname;
					loc = node.StaNode.Data.Comp.Location;
				}

				// The latest signal name seen on an incoming edge carries across hidden nodes,
				// attaches to the next printed row and is then cleared.
				if (node.IncomingEdge != null && node.IncomingEdge.Data.SignalName != null)
				{
					netname = node.IncomingEdge.Data.SignalName;
				}

				if (hidecomp && !ShowInternal)
				{
					// A hidden node updates lastcomp but not currnode, so the next printed row's
					// Source and Delay still refer to the last printed node.
					lastcomp = fullname;
					continue;
				}

				// Create CSS class names
				string classid = fullname != null && fullname == lastcomp ? "cell" : "other";

				// Modify type string if net name was valid
				if (netname != null)
				{
					// A row that carries a net name becomes a route row: its type text is the net
					// name and its location is blanked.
					classid = "route";
					loc = null;
					typestring = netname;
					netname = null;
				}

				// Change the type of emphasis for output paths as a special case even if no ports appear in the table
				if (path.NodeList.Count > 1 && i == path.NodeList.Count - 1 && node.Kind == CyStaNodeKind.PadDst)
				{
					typestring = String.Empty;
					loc = null;
					classid = "clock";
				}

				// The first value is the CSS class name; Source is the previous printed node's
				// extension, except on Po rows where it is empty.
				List<string> datalist = new List<string>()
				{
					classid,
					ShortLocation(loc, m_db),
					typestring,
					node.Kind == CyStaNodeKind.Po ? String.Empty : currnode.Extension,
					node.Extension,
					FormatPeriod(node.ArrivalTime - currnode.ArrivalTime, false),
					FormatPeriod(node.ArrivalTime, false)
				};
				writer.WriteRowData(datalist, false);

				// Save value between runs
				currnode = node;
				lastcomp = fullname;
			}

			writer.EndTable();

			return writer;
		}

		/// <summary>
		/// Orders tPD paths by first node name and then last node name, both ordinal, and then by
		/// descending arrival time, so the slowest of the paths between the same pins comes first.
		/// </summary>
		private static int CompareTpd(CyStaPath a, CyStaPath b)
		{
			int x = String.CompareOrdinal(a.NodeList[0].Name, b.NodeList[0].Name);
			if (x != 0) { return x; }

			x = String.CompareOrdinal(a.NodeList[a.NodeList.Count - 1].Name, b.NodeList[b.NodeList.Count - 1].Name);
			if (x != 0) { return x; }

			// Reverse sort by delay
			return -(a.ArrivalTime.CompareTo(b.ArrivalTime));
		}

		/// <summary>
		/// Breaks CompareTpd ties with the kind of the second-to-last node, compared by enum value,
		/// so turn-on and turn-off paths that otherwise tie keep a fixed order.
		/// </summary>
		private static int CompareToe(CyStaPath a, CyStaPath b)
		{
			int x = CompareTpd(a, b);
			if (x != 0) { return x; }

			// Sort by turn on or off. Ordinal first since they are enumeration.
			return a.NodeList[a.NodeList.Count - 2].Kind.CompareTo(b.NodeList[b.NodeList.Count - 2].Kind);
		}

		private CyErr ToeReport()
		{
			// For all output pads that have TOE, find the minimum arrival time and
			// report the paths. The TOE gate node should be the last node in the
			// reported path.
			CyErr err = CyErr.Ok;

			m_output.BeginSection("Output enable delays");

			// Generate the subgraph, including the clock
			CyStaNodeSet set = new CyStaNodeSet(Graph, m_staReport.SourcePi, m_staReport.SinkOe, false);

			// The subgraph is the input-to-enable node set widened with every IoPad node; unlike
			// most sections, it is not narrowed with SetAllExceptOe.
			CyBitSet subgraph = set.NodeSet;
			subgraph.Or(Graph.GetNodeSet((n) => n.Data.Kind == CyStaNodeKind.IoPad));

			List<CyStaPath> pathlist = new List<CyStaPath>();
			m_staReport.FetchToe(subgraph, set.Source, set.Sink, pathlist);
			pathlist.Sort(CompareToe);

			CyTableWriter writer = m_output.CreateTableWriter("sta_toe");
			writer.AddColumn(new CyTableColumn { Name = "Start", Width = 49 });
			writer.AddColumn(new CyTableColumn { Name = "End", Width = 49 });
			writer.AddColumn(new CyTableColumn { Name = "Type", Width = 7 });
			writer.AddColumn(new CyTableColumn { Name = "Delay", Header = "Delay (ns)", Width = 10, Align = CyTableTextAlignType.Right });
			if (pathlist.Count > 0)
			{
				writer.BeginTable();
				foreach (var path in pathlist)
				{
					// The second-to-last node gives the enable type; any kind other than turn-on
					// or turn-off leaves the Type column empty.
					CyStaPathNode turnpath = path.NodeList[path.NodeList.Count - 2];
					string toetype = string.Empty;
					if (null != turnpath)
					{
						if (turnpath.Kind == CyStaNodeKind.ToeTurnOn)
						{
							toetype = "TURNON";
						}
						else if (turnpath.Kind == CyStaNodeKind.ToeTurnOff)
						{
							toetype = "TURNOFF";
						}
					}

					List<string> values = new List<string>() {
						path.NodeList[1].Name,
						path.NodeList[path.NodeList.Count - 1].Name,
						toetype,
						FormatPeriod(path.ArrivalTime, false)
					};
					writer.WriteRowSeparator();
					writer.WriteRowData(values, false);

					// Make sub-table for routes
					using (StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
					{
						CyTableWriter sub = BuildPathTable(path, writer, sw);
						using (StringReader tr = new StringReader(sw.ToString()))
						{
							writer.InsertSubTable(sub, tr, 0, 3);
						}
					}
				}
				writer.EndTable();
			}

			m_output.EndSection();
			return err;
		}

		/// <summary>
		/// Lists clock-to-output-enable paths grouped by source clock as TcoReport does, adding the
		/// TURNON or TURNOFF type taken from the second-to-last node. The fetch searches
		/// Graph.GetNodeSet(true), and only the Source and Sink of set are used.
		/// </summary>
		private CyErr TcoeReport()
		{
			CyErr err = CyErr.Ok;

			m_output.BeginSection("Clock to output enable times");

			CyStaNodeSet set = new CyStaNodeSet(Graph, m_staReport.SourcePi, m_staReport.SinkOe, true);
			List<CyStaPath> pathlist = new List<CyStaPath>();
			m_staReport.FetchTCOE(Graph.GetNodeSet(true), set.Source, set.Sink, pathlist);

			IList<CyStaClockPathList> list = CyStaClockPathList.PathsByClock(pathlist, true, false);

			CyTableWriter writer = m_output.CreateTableWriter("sta_tcoe");
			writer.AddColumn(new CyTableColumn { Name = "Start", Width = 33 });
			writer.AddColumn(new CyTableColumn { Name = "Register", Width = 32 });
			writer.AddColumn(new CyTableColumn { Name = "End", Width = 32 });
			writer.AddColumn(new CyTableColumn { Name = "Type", Width = 7 });
			writer.AddColumn(new CyTableColumn { Name = "Delay", Header = "Delay (ns)", Width = 10, Align = CyTableTextAlignType.Right });

			foreach (CyStaClockPathList clocklist in list)
			{
				string clockname = clocklist.Clock.Data.FullName;
				string title = String.Format("Clock to output enable times from clock {0}{1}", clockname,
					clocklist.IsClockInverted ? " (inverted)" : String.Empty);
				m_output.BeginSection(title);

				writer.BeginTable();

				foreach (CyStaPath path in clocklist.Paths)
				{
					writer.WriteRowSeparator();

					// For TCO, the only register is the start node
					CyStaPathNode srcreg = path.NodeList.Find(n => n.Kind == CyStaNodeKind.Register);

					CyStaPathNode turnpath = path.NodeList[path.NodeList.Count - 2];
					string toetype = string.Empty;
					if (null != turnpath)
					{
						if (turnpath.Kind == CyStaNodeKind.ToeTurnOn)
						{
							toetype = "TURNON";
						}
						else if (turnpath.Kind == CyStaNodeKind.ToeTurnOff)
						{
							toetype = "TURNOFF";
						}
					}

					List<string> values = new List<string>() {
						clockname,
						srcreg != null ? srcreg.Name : String.Empty,
						path.NodeList[path.NodeList.Count - 1].Name,
						toetype,
						FormatPeriod(path.ArrivalTime, false)
					};
					writer.WriteRowData(values, false);

					// Make sub-table for routes
					using (StringWriter sw = new StringWriter(System.Globalization.CultureInfo.InvariantCulture))
					{
						CyTableWriter sub = BuildPathTable(path, writer, sw);
						using (StringReader tr = new StringReader(sw.ToString()))
						{
							writer.InsertSubTable(sub, tr, 0, 4);
						}
					}
				}

				writer.EndTable();

				m_output.EndSection();
			}

			m_output.EndSection();
			return err;
		}

		#region Members

		/// <summary>
		/// Holds the paths that share one clock and inversion, under the key from MakeKey.
		/// PathsByClock returns the groups in ascending key order because it collects them in a
		/// sorted dictionary.
		/// </summary>
		private class CyStaClockPathList : IComparable<CyStaClockPathList>
		{
			/// <summary>
			/// Key used for every path that has no clock.
			/// </summary>
			private const string ASYNC = "__async__";
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			public string Name { get; private set; }
			public List<CyStaPath> Paths { get; private set; }
			public CyGraphNode<CyStaNode, CyStaEdge> Clock { get; set; }
			public bool IsClockInverted { get; set; }

			internal CyStaClockPathList(string name)
			{
				Name = name;
				Paths = new List<CyStaPath>();
			}

            /// <summary>
            /// Source grouping takes precedence: with includeSrcClock set, each path goes under its
            /// source clock. Otherwise, with includeDestClock set, a path goes under its sink clock
            /// only when that differs from its source clock. With both flags false the result is
            /// empty, and each group is sorted slowest first.
            /// </summary>
            public static IList<CyStaClockPathList> PathsByClock(IEnumerable<CyStaPath> paths, 
                bool includeSrcClock, bool includeDestClock)
			{
				// Case-sensitive match on clock name
				IDictionary<string, CyStaClockPathList> pathsByClock = new SortedDictionary<string, CyStaClockPathList>();
				foreach (CyStaPath path in paths)
				{
					if (includeSrcClock)
					{
						AddPath(pathsByClock, path, path.SourceClock, path.IsSourceClockInverted);
					}
					else if (includeDestClock && path.SinkClock != path.SourceClock)
					{
						AddPath(pathsByClock, path, path.SinkClock, path.IsSinkClockInverted);
					}
				}

                foreach (CyStaClockPathList clocklist in pathsByClock.Values)
                {
                    if (clocklist.Paths.Count > 0)
                    {
                        // Reverse sort by delay
                        clocklist.Paths.Sort((a, b) => -(a.ArrivalTime.CompareTo(b.ArrivalTime)));
                    }
                }

				return new List<CyStaClockPathList>(pathsByClock.Values);
			}

            private static void AddPath(IDictionary<string, CyStaClockPathList> pathsByClock, CyStaPath path, 
                CyGraphNode<CyStaNode, CyStaEdge> clock, bool isClockInverted)
			{
                // Adds to the existing group for the key or creates a new one, taking the clock
                // and inversion from the first path filed under that key.
                string keyname = MakeKey(clock, isClockInverted);

				CyStaClockPathList clocklist;
				if (pathsByClock.TryGetValue(keyname, out clocklist))
				{
					clocklist.Paths.Add(path);
				}
				else
				{
                    clocklist = new CyStaClockPathList(keyname);
                    clocklist.IsClockInverted = isClockInverted;
                    clocklist.Clock = clock;
                    clocklist.Paths.Add(path);
                    pathsByClock.Add(keyname, clocklist);
				}
			}

			/// <summary>
			/// 'clk' gives 'clk' and inverted gives 'clk__INV'. A null clock gives the async key
			/// whatever the inversion, so inverted and plain async paths share one group.
			/// </summary>
			internal static string MakeKey(CyGraphNode<CyStaNode, CyStaEdge> clock, bool isClockInverted)
			{
				if (clock == null)
				{
					return ASYNC;
				}
				else
				{
					if (isClockInverted)
					{
						return clock.Data.FullName + "__INV";
					}
					else
					{
						return clock.Data.FullName;
					}
				}
			}

            /// <summary>
            /// Orders by clock full name with culture-sensitive String.CompareTo, then plain before
            /// inverted because false sorts before true; any list sorts after null.
            /// </summary>
            public int CompareTo(CyStaClockPathList other)
            {
                if (other == null)
                {
                    return 1;
                }

                int x = Clock.Data.FullName.CompareTo(other.Clock.Data.FullName);
                if (x != 0)
                {
                    return x;
                }

                x = IsClockInverted.CompareTo(other.IsClockInverted);
                return x;
            }
		}

		/// <summary>
		/// Two-level grouping for register-to-register paths: one entry per destination clock key,
		/// each holding a sorted map of source clock groups.
		/// </summary>
		private class CyStaClockPathListTscs : IComparable<CyStaClockPathListTscs>
		{
			[SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
			public string Name { get; private set; }
			public IDictionary<string, CyStaClockPathList> PathsBySourceClk { get; private set; }
			public CyGraphNode<CyStaNode, CyStaEdge> DestClock { get; set; }
			public bool IsDestClkInverted { get; set; }

			protected CyStaClockPathListTscs(string name)
			{
				Name = name;
                PathsBySourceClk = new SortedDictionary<string, CyStaClockPathList>();
			}

			/// <summary>
			/// Files every path under its sink key and then its source key, both from MakeKey.
			/// Paths whose two clocks are equal are kept, unlike the single-level grouping by
			/// destination. Groups come back in key order, and each source group is sorted slowest
			/// first.
			/// </summary>
			public static IList<CyStaClockPathListTscs> PathsByClock(IEnumerable<CyStaPath> paths)
			{
				IDictionary<string, CyStaClockPathListTscs> froms = new SortedDictionary<string, CyStaClockPathListTscs>();
				foreach (CyStaPath path in paths)
				{
					string destKey = CyStaClockPathList.MakeKey(path.SinkClock, path.IsSinkClockInverted);
					CyStaClockPathListTscs destlist;
					if (!froms.TryGetValue(destKey, out destlist))
					{
						destlist = new CyStaClockPathListTscs(destKey);
						destlist.DestClock = path.SinkClock;
						destlist.IsDestClkInverted = path.IsSinkClockInverted;
						froms.Add(destKey, destlist);
					}

					string sourceKey = CyStaClockPathList.MakeKey(path.SourceClock, path.IsSourceClockInverted);
					CyStaClockPathList sourcelist;
					if (!destlist.PathsBySourceClk.TryGetValue(sourceKey, out sourcelist))
					{
						sourcelist = new CyStaClockPathList(sourceKey);
						sourcelist.Clock = path.SourceClock;
						sourcelist.IsClockInverted = path.IsSourceClockInverted;

						destlist.PathsBySourceClk.Add(sourceKey, sourcelist);
					}

					sourcelist.Paths.Add(path);
				}
				foreach (CyStaClockPathListTscs dclist in froms.Values)
				{
					foreach (CyStaClockPathList sclist in dclist.PathsBySourceClk.Values)
					{
						if (sclist.Paths.Count > 0)
						{
							// Reverse sort by delay
							sclist.Paths.Sort((a, b) => -(a.ArrivalTime.CompareTo(b.ArrivalTime)));
						}
					}
				}
				return new List<CyStaClockPathListTscs>(froms.Values);
			}

			/// <summary>
			/// Same ordering as the single-level list, applied to the destination clock.
			/// </summary>
			public int CompareTo(CyStaClockPathListTscs other)
			{
				if (other == null)
				{
					return 1;
				}

				int x = DestClock.Data.FullName.CompareTo(other.DestClock.Data.FullName);
				if (x != 0)
				{
					return x;
				}

				x = IsDestClkInverted.CompareTo(other.IsDestClkInverted);
				return x;
			}
		}

        /// <summary>
        /// Source of options, the mapped design and the report name; set once in the constructor.
        /// </summary>
        private CyPkDB m_db;
        /// <summary>
        /// Plain-text report that receives every notice and the text form of each section.
        /// </summary>
        private TextWriter m_reportFile;

        /// <summary>
        /// Set by the factory in RunSta and null before that, so Graph can be read only after
        /// RunSta has created the model.
        /// </summary>
        protected CyStaModel Model { get; private set; }
        protected CyStaGraph Graph { get { return Model.Graph; } }

        /// <summary>
        /// Set in GenerateReport and read by every section method; the formatter is disposed when
        /// GenerateReport leaves its using block.
        /// </summary>
        private CyStaReport m_staReport;
        private CyStaReportFormatter m_output;

        private CyStaFileCache m_fileCache;

        /// <summary>
        /// Option flags filled from the constructor defaults and ReadOptions;
        /// EnableTimingExplicitly is set only by the 'enable' option.
        /// </summary>
        private bool EnableTiming { get; set; }
        private bool EnableTimingExplicitly { get; set; }
		private bool ShowPaths { get; set; }
		private bool ShowInternal { get; set; }
		private bool DumpClocks { get; set; }
		private bool DumpGraph { get; set; }
        private int VerboseLevel { get; set; }
        private bool KeepXml { get; set; }
        /// <summary>
        /// Copied onto the model in RunSta; 'routecyclewarn' and 'noroutecyclewarn' set it.
        /// </summary>
        public bool EnableRouteCycleWarning { get; set; }
        /// <summary>
        /// Keeps the enum default unless a 'routemodel:' option names a valid value.
        /// </summary>
        private CyPkStaRouteModelName RouteModel { get; set; }
        private CyConfigBits Bitstream { get; set; }

		#endregion
	}
}
