/*
 * Specializes the package timing model for M0S8 devices by turning mapped components into
 * timing-graph nodes and edges. The constructor reads the master clock id from the clock
 * design-wide resource. InitTimingParams loads the parameter tables that the builders read later.
 * CreateClocks builds the clock-block nodes, stores the HFCLK output node in ClkBus, and then
 * builds every clock-gen block. CreateComponent sends each other component to a builder chosen by
 * its component definition name. CreateInterrupt and CreateDrqCell wire from ClkBus
 * (DefaultClock), and CreateM0s8ClockGenBlock reads m_clkGenParam, so those tables and that node
 * must be ready before those builders run.
 */
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer
{
	/// <summary>
	/// Each builder reuses a port's existing node when it has one and otherwise creates a node
	/// named "." plus the port name, so two builders that touch the same port share one node.
	/// </summary>
	internal class CyM0S8StaModel : Common.TimingAnalyzer.CyPkStaModel
	{
		/// <summary>
		/// Set once in the constructor and returned unchanged by MasterClockId.
		/// </summary>
		private readonly string m_masterClockID;
		/// <summary>
		/// Clock-gen delay table that InitTimingParams fills from the "M0S8CG" group;
		/// CreateM0s8ClockGenBlock looks up port_clk_to_gclk in it.
		/// </summary>
		protected IDictionary<CyM0S8CGParam, CyStaDelay> m_clkGenParam;

		public CyM0S8StaModel(CyPkDB db, CyStaCondition condition, TextWriter rptFile)
			: base(db, condition, rptFile)
		{
			// The master clock id is the divider source clock id of the design's clock resource
			// model, read at construction time.
			var dwrClock = db.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock);
			m_masterClockID = dwrClock.DividerSourceClockId;
		}

		/// <summary>
		/// Returns ClkBus, so it is only useful after CreateClocks has assigned that node from the
		/// clock block's HFCLK output.
		/// </summary>
		public override CyGraphNode<CyStaNode, CyStaEdge> DefaultClock
		{
			get { return ClkBus; }
		}

		public override string MasterClockId
		{
			get { return m_masterClockID; }
		}

		public override CyErr InitTimingParams()
		{
			string iLFileName;
			// Loads the timing data for the requested operating condition and this chip's device
			// node into m_params; the file name it returns is not used here.
			var err = CyStaParamUtil.LoadTimingInfo(OperatingCondition, DB.MappedDesign.Chip.DeviceNode, out iLFileName, out m_params);
			// On failure the error is returned before any table field is assigned, so the tables
			// keep their previous values.
			if(err.IsNotOk) return err;
			// The condition stored in the loaded parameters replaces the requested one, so later
			// users see the condition the data was actually loaded for.
			OperatingCondition = m_params.Condition;

			// Each table is fetched by its group name from the loaded parameters, so it reflects
			// the data just loaded.
			m_mcParam = Params.GetParamDict<CyPkMcParam>("Macrocell");
			m_statParam = Params.GetParamDict<CyPkStatParam>("Status");
			m_ctlParam = Params.GetParamDict<CyPkCtlParam>("Control");
			m_clkRstParam = Params.GetParamDict<CyPkClkRstParam>("ClockReset");
			// This table exists only in the M0S8 model and is needed when a clock-gen block input
			// is driven by an IO cell.
			m_clkGenParam = Params.GetParamDict<CyM0S8CGParam>("M0S8CG");

			return err;
		}

		/// <summary>
		/// Builds the liberty model from the generator and design, the chip's parameters and the
		/// loaded timing parameters.
		/// </summary>
		public override ICyStaLibertyModel CreateLibertyModel(ICyLibertyGenerator libFile, CyStaDesign design)
		{
			return new CyM0S8StaLibertyModel(libFile, design, DB.MappedDesign.Chip.Params, Params);
		}

		/// <summary>
		/// Decides by component definition name which ports the timing analysis skips; any name not
		/// matched here falls back to the base rule.
		/// </summary>
		protected override bool IsIgnoredPort(CyPort port)
		{
			string portName = port.PortDef.Name;
			string compDefName = port.Comp.CompDef.Name;
			// For the touch-sense cell, exactly five named ports (external reject, external sync,
			// TX sync, reject, start) are ignored; its other ports are not.
			if (compDefName == "m0s8tsscell")
			{
				var tssMyCompDef = ((CyM0S8CompDefTssCell)port.Comp.CompDef);
				return portName == tssMyCompDef.ExtReject.Name
					|| portName == tssMyCompDef.ExtSync.Name
					|| portName == tssMyCompDef.TxSync.Name
					|| portName == tssMyCompDef.Reject.Name
					|| portName == tssMyCompDef.Start.Name;
			}

			if (compDefName == "drqcell")
			{
				var myCompDef = (CyPkCompDefDrqCell)port.Comp.CompDef;
				return portName == myCompDef.Drq.Name;
			}

			// Every port of the SCB cell is ignored, whatever its name.
			if (compDefName == "m0s8scbcell")
			{
				return true;
			}

			// For the USB cell only the VBUS-valid port is ignored; its other ports are still
			// analysed.
			if (compDefName == "p4usbcell")
			{
				var myCompDef = (CyP4CompDefUsbCell)port.Comp.CompDef;
				return portName == myCompDef.VbusValid.Name;
			}

			return base.IsIgnoredPort(port);
		}

		/// <summary>
		/// Dispatches on the component definition name; any name not listed here goes to the base
		/// implementation.
		/// </summary>
		protected override void CreateComponent(CyStaComp comp)
		{
			switch (comp.CompDefName)
			{
				case "iocell":
					CreateIO(comp);
					break;
				case "datapathcell":
					// The datapath model gets the "DP" table and a fresh lookup of the
					// "ClockReset" table, then generates its own nodes into the shared graph.
					var dp = new CyPkStaDatapathModel(Params.GetParamDict<CyPkDpParam>("DP"), Params.GetParamDict<CyPkClkRstParam>("ClockReset"), Graph, comp);
					dp.Generate();
					break;
				case "interrupt":
					CreateInterrupt(comp);
					break;
				case "dsmodcell":
					CreateDsmod(comp);
					break;
				case "decimatorcell":
					CreateDecimator(comp);
					break;
				// The clock block gets no nodes here because CreateClocks builds them.
				case "m0s8clockblockcell":
					break;
				case "p4sarcell":
					CreateSAR(comp);
					break;
				case "ssccell":
					CreateSSC(comp);
					break;
				// SCB cells get no nodes here, which matches IsIgnoredPort skipping all of their
				// ports.
				case "m0s8scbcell":
					break;
				case "m0s8tcpwmcell":
					CreateTCPWM(comp);
					break;
				// Clock-gen blocks are built from CreateClocks through CreateM0s8ClockGenBlock,
				// not from this dispatch.
				case "m0s8clockgenblockcell":
					break;
				case "p4csdcell":
					CreateP4CsdCell(comp);
					break;
				case "p4lpcompblockcell":
					CreateP4LPCompBlockCell(comp);
					break;
				case "p4passblockcell":
					CreateP4PassBlockCell(comp);
					break;
				case "m0s8srsscell":
					CreateM0S8SrssCell(comp);
					break;
				case "m0s8cpusscell":
					CreateM0S8CpussCell(comp);
					break;
				case "m0s8iosscell":
					CreateM0S8IossCell(comp);
					break;
				case "p4blecell":
					CreateP4BleCell(comp);
					break;
				case "p4usbcell":
					CreateP4UsbCell(comp);
					break;
				case "p4usbpdcell":
					CreateP4UsbPdCell(comp);
					break;
				case "cancell":
					CreateCanCell(comp);
					break;
				case "drqcell":
					CreateDrqCell(comp);
					break;
				case "p4smartiocell":
					CreateP4SmartIoCell(comp);
					break;
				default:
					base.CreateComponent(comp);
					break;
			}
		}

		/// <summary>
		/// Builds the generic fixed-function nodes first, because the edges added below start or
		/// end at the port nodes that step creates.
		/// </summary>
		private void CreateDsmod(CyStaComp staComp)
		{
			CreateGenericFFB(staComp);

			// connect decimator clock
			var dsMod = (CyPkDsModCell)staComp.MappedComp;
			// The decimator clock output fans out; only targets that have no edge in their
			// signal's target list yet get a zero-delay edge, so targets already connected are not
			// wired twice.
			CyStaPort decPort = staComp.GetPort(dsMod.MyCompDef.DecClock.Name);
			foreach (CyStaPort dst in decPort.Signal.Targets.Keys)
			{
				if (decPort.Signal.Targets[dst].Count == 0)
				{
					var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					Graph.CreateEdge(decPort.Node, dstNode, 0, 0, dst);
				}
			}
			
			// connect ModDivider outputs (unconnected signal)
			for(int i = 0; i < 4; i++)
			{
				// The four modulator outputs are looked up as Moddat name plus "_0" through "_3",
				// and each gets the same fill-in rule as the decimator clock.
				CyStaPort modPort = staComp.GetPort(dsMod.MyCompDef.Moddat.Name + "_" + i);
				foreach (CyStaPort dst in modPort.Signal.Targets.Keys)
				{
					if (modPort.Signal.Targets[dst].Count == 0)
					{
						var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
						Graph.CreateEdge(modPort.Node, dstNode, 0, 0, dst);
					}
				}
			}

			// connect master "reset_dec" input signal to node. This will create top-bench.clock_0 for clock source node
			CyStaPort rdPort = staComp.GetPort(dsMod.MyCompDef.ResetDec.Name);
			// Unlike the loops above, reset_dec is an input, so the edge runs from its signal's
			// source into the port, and only when the port itself has no edge yet. Targets must
			// contain the port as a key or the lookup throws.
			if (rdPort.Signal != null && rdPort.Signal.Targets[rdPort].Count == 0)
			{
				var srcPort = rdPort.Signal.Source;
				var srcNode = srcPort.Node ?? Graph.CreateNode(srcPort.Comp, srcPort, "." + srcPort.Name);
				Graph.CreateEdge(srcNode, rdPort.Node, 0, 0, rdPort);
			}
		}

		/// <summary>
		/// Mirrors CreateDsmod from the decimator side: modreset is an output fanned out to its
		/// targets, while the four moddat ports and aclock are inputs fed from their sources.
		/// </summary>
		private void CreateDecimator(CyStaComp staComp)
		{
			CreateGenericFFB(staComp);

			var dec = (CyPkDecimatorCell)staComp.MappedComp;

			// connect modreset
			CyStaPort rstPort = staComp.GetPort(dec.MyCompDef.Modreset.Name);
			// Modreset's Signal is read without a null check, so the port is expected to be
			// connected.
			foreach (CyStaPort dst in rstPort.Signal.Targets.Keys)
			{
				if (rstPort.Signal.Targets[dst].Count == 0)
				{
					var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					Graph.CreateEdge(rstPort.Node, dstNode, 0, 0, dst);
				}
			}
			
			// connect moddivider outputs (unconnected ones)
			for(int i = 0; i < 4; i++)
			{
				CyStaPort modPort = staComp.GetPort(dec.MyCompDef.Moddat.Name + "_" + i);
				// Each moddat input is linked from its source only when the port has no edge yet
				// in its signal's target list.
				if (modPort.Signal.Targets[modPort].Count == 0)
				{
					var srcPort = modPort.Signal.Source;
					var srcNode = srcPort.Node ?? Graph.CreateNode(srcPort.Comp, srcPort, "." + srcPort.Name);
					Graph.CreateEdge(srcNode, modPort.Node, 0, 0, modPort);
				}
			}
			
			// aclock needs an input port from somewhere to create a source node. Find that input port and 
			// connect it to this clock input. Otherwise it won't create "top_bench.clock_0" as "sourceNode"
			CyStaPort aClockPort = staComp.GetPort(dec.MyCompDef.Aclock.Name);
			
			// Same rule for aclock: the source node is reused or created and linked only if aclock
			// has no edge yet.
			if (aClockPort.Signal.Targets[aClockPort].Count == 0)
			{
				var srcPort = aClockPort.Signal.Source;
				var srcNode = srcPort.Node ?? Graph.CreateNode(srcPort.Comp, srcPort, "." + srcPort.Name);
				Graph.CreateEdge(srcNode, aClockPort.Node, 0, 0, aClockPort);
			}
		}

		/// <summary>
		/// Creates nodes for every port of the clock block, picks the clock bus, and then builds
		/// all clock-gen blocks, which depend on these clock nodes existing.
		/// </summary>
		protected override void CreateClocks(CyStaComp staComp)
		{
			var clockBlock = (CyM0S8ClockBlockCell)staComp.MappedComp;
			var myCompDef = clockBlock.MyCompDef;
			CyPortDef hfDivider = myCompDef.ClkHFCLK;
			foreach (CyStaPort port in staComp.Ports.Values)
			{
				var name = "." + port.Name;
				if (port.Direction == CyDirection.OUT)
				{
					// Each output becomes a clock source node carrying the block's clock info for
					// that mapped port.
					var node = Graph.CreateClockSourceNode(staComp, port, clockBlock.GetClockInfo(port.MappedPort), name);
					// An output with clock info is marked as a clock; one without it is treated as
					// an ordinary driver.
					node.Data.Kind = node.Data.ClockInfo != null ? CyStaNodeKind.Clock : CyStaNodeKind.Driver;
					node.Data.Signal = port.Signal;
					// The output whose port definition matches the HFCLK name becomes ClkBus,
					// which DefaultClock, CreateInterrupt and CreateDrqCell later use as the clock
					// root.
					if (port.PortDef == hfDivider.Name)
					{
						ClkBus = node;
					}
				}
				else
				{
					// Inputs also get clock source nodes, but they are marked as loads.
					var dstNode = Graph.CreateClockSourceNode(staComp, port, clockBlock.GetClockInfo(port.MappedPort), name);
					dstNode.Data.Kind = CyStaNodeKind.Load;
					dstNode.Data.Signal = port.Signal;
				}
			}
			
			// When no output matched the HFCLK name, a driver node is created for an HFCLK output
			// port, with the port created if missing.
			if(ClkBus == null)
			{
				var port = staComp.GetOrCreatePort(hfDivider.Name, CyDirection.OUT);
				var node = Graph.CreateNode(staComp, port, "." + port.Name);
				node.Data.Kind = CyStaNodeKind.Driver;
			}

			// Create CG specified delays
			foreach (CyStaComp comp in new List<CyStaComp>(Graph.CompMgr))
			{
				// The loop runs over a copied list of the component manager, so components added
				// while the clock-gen blocks are built neither disturb the enumeration nor get
				// visited.
				if (comp.CompDefName == "m0s8clockgenblockcell")
				{
					CreateM0s8ClockGenBlock(comp);
				}
			}
		}

		/// <summary>
		/// Gives the interrupt a clock input driven from ClkBus and makes its interrupt output a
		/// register clocked by that input.
		/// </summary>
		private void CreateInterrupt(CyStaComp staComp)
		{
			var intrCell = (CyPkInterruptCell)staComp.MappedComp;
			var myCompDef = intrCell.MyCompDef;
			
			// make a destination node for the ClockBus
			var clkDest = staComp.GetOrCreatePort("clock", CyDirection.IN);
			
			// The "clock" port is created on demand, and its node is marked as a clock load
			// whether it is new or reused.
			CyGraphNode<CyStaNode, CyStaEdge> clkNode = clkDest.Node ?? Graph.CreateNode(staComp, clkDest, "." + clkDest.Name);
			clkNode.Data.Kind = CyStaNodeKind.ClockLoad;
			
			// create edge from clock bus to clock port
			Graph.CreateEdge(ClkBus, clkNode, 0, clkDest);
			
			// The interrupt output is handled only when the port exists and carries a signal.
			if(staComp.Ports.TryGetValue(myCompDef.Interrupt.Name, out var srcPort))
			{
				if (srcPort.Signal != null)
				{
					// A node that already exists for the output is left as it is; only a new node
					// is made a registered driver tied to the clock node.
					var srcNode = srcPort.Node;
					if (srcNode == null)
					{
						srcNode = Graph.CreateRegNode(staComp, srcPort, "."+srcPort.Name, clkNode, false, 0, 0);
						srcNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
						srcNode.Data.AssociatedClock = clkNode;
					}
				}
			}
		}

        /// <summary>
        /// Builds the IO cell's internal nodes: it collects every port that needs a data node, lets
        /// CreatePortNodes create them, then adds pad nodes and the clock, reset, enable and
        /// output-enable links.
        /// </summary>
        private void CreateIO(CyStaComp staComp)
		{
			var intrCell = (CyPkIOCell)staComp.MappedComp;
			var myCompDef = intrCell.MyCompDef;

			// outEnable is true when the cell has an Input connection and extInput when it has an
			// FB connection; they decide whether the pin_input and pad_out nodes and the pad_in
			// node exist.
			bool outEnable = intrCell.Input != null;
			bool extInput = intrCell.FB != null;

			// which ports need dataNodes
			Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>> needsDataNode
				= new Dictionary<string, CyGraphNode<CyStaNode, CyStaEdge>>();

			// have internal ports like "pin_input", "pad_in", "pad_out", "oe_internal" that are not in CompDef
			// PortDefs of CompDef
			CreateInternalPortNode(Graph, staComp, myCompDef.Oe.Name, needsDataNode);
			CreateInternalPortNode(Graph, staComp, myCompDef.FB.Name, needsDataNode);
			CreateInternalPortNode(Graph, staComp, myCompDef.PaOut.Name, needsDataNode);

			// connect "pin_input" node
			if (outEnable)
			{
				// pin_input gets a node up front only when the cell has an Input connection;
				// otherwise it is entered as null.
				needsDataNode["pin_input"] = CreateInternalPortNode(Graph, staComp, "pin_input", needsDataNode);
			}
			else
			{
				needsDataNode["pin_input"] = null;
			}
			
			// A null entry means CreatePortNodes is expected to create the data node for that key.
			needsDataNode["pad_in"] = null;
			needsDataNode["pad_out"] = null;
			needsDataNode["oe_reg"] = null;
			needsDataNode["oe_internal"] = null;
			
			// input to PA cell
			CyPkCompDefLogicalPort logicalCompDef = DB.MappedDesign.CompDefLogicalPortCell;
			// Every input port of the logical port cell except Precharge is added, so each one
			// receives a data node.
			foreach(CyPortDef inputPortDef in logicalCompDef.PortDefs)
			{
				if(inputPortDef.Direction == CyDirection.IN && inputPortDef != logicalCompDef.Precharge)
				{
					needsDataNode[inputPortDef.Name] = null;
				}
			}

			// now create the datanodes and edges between them
			CreatePortNodes(Graph, needsDataNode, staComp);

			// have a node for "pad_in" only if fb is not null
			if (extInput)
			{
				// pad_in is a driver node created together with its signal, only when the cell has
				// an FB connection.
				CyStaPort portPadIn = staComp.GetPort("pad_in");
				CyGraphNode<CyStaNode, CyStaEdge> nodePadIn = Graph.CreateNodeWithSignal(staComp, portPadIn, null, ".pad_in");
				nodePadIn.Data.Kind = CyStaNodeKind.Driver;
			}
			
			// have a node for "pad_out" only if pin_input is not null
			if (outEnable)
			{
				// pad_out is a load node created only when the cell has an Input connection.
				CyStaPort portPaOut = staComp.GetPort("pad_out");
				CyGraphNode<CyStaNode, CyStaEdge> nodePaOut = Graph.CreateNode(staComp, portPaOut, ".pad_out");
				nodePaOut.Data.Kind = CyStaNodeKind.Load;
			}
			
			// connect all inputs which go directly to pa
			CyStaPort port;
			// Clock ports only need a connected signal, while the reset and clock-enable checks
			// below also require the source to be an IO cell's PaOut port.
			port = staComp.GetPort(logicalCompDef.InClock.Name);
			if (port != null && port.Signal != null)
			{
				CreateIoRegClock(staComp, port);
			}
			port = staComp.GetPort(logicalCompDef.OutClock.Name);
			if (port != null && port.Signal != null)
			{
				CreateIoRegClock(staComp, port);
			}
			port = staComp.GetPort(logicalCompDef.InReset.Name);
			// The reset or clock-enable port is linked from its source only when that source's
			// port definition is the IO cell PaOut.
			if (port != null && port.Signal != null && port.Signal.Source != null
				&& port.Signal.Source.MappedPort.PortDef == intrCell.MyCompDef.PaOut)
			{
				CreatePaEdge(staComp, port);
			}
			port = staComp.GetPort(logicalCompDef.OutReset.Name);
			if (port != null && port.Signal != null && port.Signal.Source != null
				&& port.Signal.Source.MappedPort.PortDef == intrCell.MyCompDef.PaOut)
			{
				CreatePaEdge(staComp, port);
			}
			port = staComp.GetPort(logicalCompDef.InClkEnable.Name);
			if (port != null && port.Signal != null && port.Signal.Source != null
				&& port.Signal.Source.MappedPort.PortDef == intrCell.MyCompDef.PaOut)
			{
				CreatePaEdge(staComp, port);
			}
			port = staComp.GetPort(logicalCompDef.OutClkEnable.Name);
			if (port != null && port.Signal != null && port.Signal.Source != null
				&& port.Signal.Source.MappedPort.PortDef == intrCell.MyCompDef.PaOut)
			{
				CreatePaEdge(staComp, port);
			}
			
			// connect "oe_reg" to everything it fans out to
			CyStaPort oeRegPort = staComp.GetPort("oe_reg");
			// Every target of oe_reg gets an edge from oe_reg's node, with no check for edges that
			// already exist.
			if (oeRegPort != null && oeRegPort.Signal != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> oeRegNode = oeRegPort.Node ?? Graph.CreateNode(staComp, oeRegPort, "." + oeRegPort.Name);
				foreach (CyStaPort dst in oeRegPort.Signal.Targets.Keys)
				{
					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					Graph.CreateEdge(oeRegNode, dstNode, 0, dst);
				}
			}
		}

		/// <summary>
		/// Always creates a new node for the port instead of reusing one, then links it from the
		/// signal source's node.
		/// </summary>
		private void CreatePaEdge(CyStaComp staComp, CyStaPort paPort)
		{
			var nodePort = Graph.CreateNode(staComp, paPort, "." + paPort.Name);
			var nodeSrc = paPort.Signal.Source.Node ?? Graph.CreateNode(paPort.Signal.Source.Comp, paPort.Signal.Source, "." + paPort.Signal.Source.Name);
			Graph.CreateEdge(nodeSrc, nodePort, 0, paPort);
		}

		/// <summary>
		/// The clock input's node is always named ".clock" and marked as a clock load, whichever
		/// clock port it stands for; it is fed from the signal source.
		/// </summary>
		private void CreateIoRegClock(CyStaComp staComp, CyStaPort clkPort)
		{
			var nodePort = Graph.CreateNode(staComp, clkPort, ".clock");
			nodePort.Data.Kind = CyStaNodeKind.ClockLoad;
			var nodeSrc = clkPort.Signal.Source.Node ?? Graph.CreateNode(clkPort.Signal.Source.Comp, clkPort.Signal.Source, "." + clkPort.Signal.Source.Name);
			Graph.CreateEdge(nodeSrc, nodePort, 0, clkPort);
		}

		/// <summary>
		/// SSC builder: the first IRQ target becomes a registered driver, the four inputs are
		/// linked from IO cells, and the two outputs are linked to IO pin_input ports, all with
		/// force set.
		/// </summary>
		protected void CreateSSC(CyStaComp staComp)
		{
			CreateGenericFFB(staComp);

			CyStaPort portIrq = staComp.GetPort(((CyM0S8CompDefSscCell)staComp.MappedComp.CompDef).Irq.Name);
			if (portIrq != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeIrq = portIrq.Node;
				// A port that GetPort returns here is expected to carry a signal, because Signal
				// is read without a check.
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
					CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

					// The target reuses its node if it has one; in either case its kind and
					// associated clock are overwritten to match the clock node.
					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
					dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
					dstNode.Data.AssociatedClock = nodeClock;
					Graph.CreateEdge(nodeIrq, dstNode, 1, dst);

					// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
					// there are currently no listings with more than one IRQ connection) 
					break;
				}
			}

			portIrq = staComp.GetPort(((CyM0S8CompDefSscCell) staComp.MappedComp.CompDef).Rst_n.Name);
			// With force true the input is linked from any IO cell source, whether or not that
			// cell uses direct connect.
			TryConnectDirectInputPin(portIrq, true);
			
			portIrq = staComp.GetPort(((CyM0S8CompDefSscCell) staComp.MappedComp.CompDef).Scli.Name);
			TryConnectDirectInputPin(portIrq, true);
			
			portIrq = staComp.GetPort(((CyM0S8CompDefSscCell) staComp.MappedComp.CompDef).Sdai.Name);
			TryConnectDirectInputPin(portIrq, true);
			
			portIrq = staComp.GetPort(((CyM0S8CompDefSscCell) staComp.MappedComp.CompDef).Csel.Name);
			TryConnectDirectInputPin(portIrq, true);
			
			portIrq = staComp.GetPort(((CyM0S8CompDefSscCell) staComp.MappedComp.CompDef).Sclo.Name);
			// SCL and SDA outputs are also forced, so every IO pin_input target is linked.
			TryConnectDirectOutputPin(portIrq, true);
			
			portIrq = staComp.GetPort(((CyM0S8CompDefSscCell) staComp.MappedComp.CompDef).Sdao.Name);
			TryConnectDirectOutputPin(portIrq, true);
		}

		/// <summary>
		/// Same single-target IRQ handling as the SSC, with no direct pin connections.
		/// </summary>
		protected void CreateSAR(CyStaComp staComp)
		{
			CreateGenericFFB(staComp);

			CyStaPort portIrq = staComp.GetPort(((CyP4CompDefSarCell)staComp.MappedComp.CompDef).Irq.Name);
			if (portIrq != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeIrq = portIrq.Node;
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
					CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
					dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
					dstNode.Data.AssociatedClock = nodeClock;
					Graph.CreateEdge(nodeIrq, dstNode, 1, dst);

					// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
					// there are currently no listings with more than one IRQ connection) 
					break;
				}
			}
		}

		/// <summary>
		/// Adds the single-target IRQ handling and then the two line outputs without force.
		/// </summary>
		protected void CreateTCPWM(CyStaComp staComp)
		{
			CreateGenericFFB(staComp);

			CyStaPort portIrq = staComp.GetPort(((CyP4CompDefTcpwmCell) staComp.MappedComp.CompDef).Interrupt.Name);
			if (portIrq != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeIrq = portIrq.Node;
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
					CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
					dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
					dstNode.Data.AssociatedClock = nodeClock;
					Graph.CreateEdge(nodeIrq, dstNode, 1, dst);

					// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
					// there are currently no listings with more than one IRQ connection) 
					break;
				}
			}

			portIrq = staComp.GetPort(((CyP4CompDefTcpwmCell)staComp.MappedComp.CompDef).LineOut.Name);
			// Without force, a line output is linked to an IO cell's pin_input only when that IO
			// cell uses direct connect.
			TryConnectDirectOutputPin(portIrq, false);
			
			portIrq = staComp.GetPort(((CyP4CompDefTcpwmCell) staComp.MappedComp.CompDef).LineOutCompl.Name);
			TryConnectDirectOutputPin(portIrq, false);
		}

		/// <summary>
		/// Low-power comparator interrupt handled with the same single-target register pattern.
		/// </summary>
		protected void CreateP4LPCompBlockCell(CyStaComp staComp)
		{
			CreateGenericFFB(staComp);

			CyStaPort portIrq = staComp.GetPort(((CyP4CompDefLPCompBlockCell)staComp.MappedComp.CompDef).Interrupt.Name);
			if (portIrq != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeIrq = portIrq.Node;
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
					CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
					dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
					dstNode.Data.AssociatedClock = nodeClock;
					Graph.CreateEdge(nodeIrq, dstNode, 1, dst);

					// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
					// there are currently no listings with more than one IRQ connection) 
					break;
				}
			}
		}

		/// <summary>
		/// The PASS block has two interrupt outputs, CTBs and UABs, and each is handled on its own
		/// with the single-target register pattern.
		/// </summary>
		protected void CreateP4PassBlockCell(CyStaComp staComp)
		{
			CreateGenericFFB(staComp);

			CyStaPort portIrq = staComp.GetPort(((CyP4CompDefPassBlockCell)staComp.MappedComp.CompDef).InterruptCtbs.Name);
			if (portIrq != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeIrq = portIrq.Node;
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
					CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
					dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
					dstNode.Data.AssociatedClock = nodeClock;
					Graph.CreateEdge(nodeIrq, dstNode, 1, dst);

					// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
					// there are currently no listings with more than one IRQ connection) 
					break;
				}
			}

			// The variable is reused for the UABs interrupt; this block runs even when the CTBs
			// port was absent.
			portIrq = staComp.GetPort(((CyP4CompDefPassBlockCell)staComp.MappedComp.CompDef).InterruptUabs.Name);
			if (portIrq != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeIrq = portIrq.Node;
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
					CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
					dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
					dstNode.Data.AssociatedClock = nodeClock;
					Graph.CreateEdge(nodeIrq, dstNode, 1, dst);

					// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
					// there are currently no listings with more than one IRQ connection)
					break;
				}
			}
		}

		/// <summary>
		/// The SPC interface interrupt uses the single-target register pattern; the DMA interrupt
		/// below fans out to all targets as plain edges.
		/// </summary>
		protected void CreateM0S8CpussCell(CyStaComp staComp)
		{
			CyM0S8CompDefCpussCell myCompDef = (CyM0S8CompDefCpussCell) staComp.MappedComp.CompDef;
			CreateGenericFFB(staComp);

			CyStaPort portSpcIfIrq = staComp.GetPort(myCompDef.SpcifInterrupt.Name);
			if (portSpcIfIrq != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeSpcIfIrq = portSpcIfIrq.Node;
				foreach (CyStaPort dst in portSpcIfIrq.Signal.Targets.Keys)
				{
					CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
					CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
					dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
					dstNode.Data.AssociatedClock = nodeClock;
					Graph.CreateEdge(nodeSpcIfIrq, dstNode, 1, dst);

					// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
					// there are currently no listings with more than one IRQ connection)
					break;
				}
			}

			{
				CyStaPort portDmaIfIrq = staComp.GetPort(myCompDef.DmaInterrupt.Name);
				// Unlike the SPC branch, this one checks Signal for null and links every target,
				// not just the first.
				if (portDmaIfIrq != null && portDmaIfIrq.Signal != null)
				{
					foreach (CyStaPort dst in portDmaIfIrq.Signal.Targets.Keys)
					{
						CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
						Graph.CreateEdge(portDmaIfIrq.Node, dstNode, 1, dst);
					}
				}
			}
		}

		/// <summary>
		/// The watchdog and power interrupts each use the single-target register pattern on their
		/// own.
		/// </summary>
		protected void CreateM0S8SrssCell(CyStaComp staComp)
		{
			CyM0S8CompDefSrssCell myCompDef = (CyM0S8CompDefSrssCell) staComp.MappedComp.CompDef;
			CreateGenericFFB(staComp);

			CyStaPort portWdtIrq = staComp.GetPort(myCompDef.WdtInterrupt.Name);
			if (portWdtIrq != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeWdtIrq = portWdtIrq.Node;
				foreach (CyStaPort dst in portWdtIrq.Signal.Targets.Keys)
				{
					CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
					CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
					dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
					dstNode.Data.AssociatedClock = nodeClock;
					Graph.CreateEdge(nodeWdtIrq, dstNode, 1, dst);

					// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
					// there are currently no listings with more than one IRQ connection) 
					break;
				}
			}

			{
				// The power interrupt is processed whether or not a watchdog interrupt port was
				// found.
				CyStaPort portPwrIrq = staComp.GetPort(myCompDef.PwrInterrupt.Name);
				if (portPwrIrq != null)
				{
					CyGraphNode<CyStaNode, CyStaEdge> nodePwrIrq = portPwrIrq.Node;
					foreach (CyStaPort dst in portPwrIrq.Signal.Targets.Keys)
					{
						CyStaPort portClock = dst.Comp.GetOrCreatePort("clock", CyDirection.IN);
						CyGraphNode<CyStaNode, CyStaEdge> nodeClock = portClock.Node ?? Graph.CreateNode(staComp, portClock, "." + portClock.Name);

						CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateRegNode(dst.Comp, dst, "." + dst.Name, nodeClock, false, 0, 0);
						dstNode.Data.Kind = CyStaNodeKind.RegisteredDriver;
						dstNode.Data.AssociatedClock = nodeClock;
						Graph.CreateEdge(nodePwrIrq, dstNode, 1, dst);

						// assume only one connection to IRQ (proper handling would likely be to create a RAMA module but
						// there are currently no listings with more than one IRQ connection)
						break;
					}
				}
			}
		}

		/// <summary>
		/// Links an output to every target that is an IO cell's pin_input port. force skips the IO
		/// cell's direct-connect check; targets that are not IO cells are ignored.
		/// </summary>
		private void TryConnectDirectOutputPin(CyStaPort srcPort, bool force)
		{
			if (srcPort != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> nodeIrq = srcPort.Node;
				foreach (CyStaPort dst in srcPort.Signal.Targets.Keys)
				{
					var dstPort = dst.Comp.MappedComp as CyPkIOCell;
					// Both conditions are needed: the target's component must map to an IO cell
					// and the target port must be pin_input.
					if (dstPort != null && dst.PortDef == "pin_input")
					{
						if (force || dstPort.UsesFFBDirectConnect)
						{
							CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
							Graph.CreateEdge(nodeIrq, dstNode, 1, dst);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Links an input from its source only when the source component is an IO cell; force skips
		/// that cell's direct-connect check. A missing port, signal or source does nothing.
		/// </summary>
		private void TryConnectDirectInputPin(CyStaPort dstPort, bool force)
		{
			if (dstPort != null && dstPort.Signal != null && dstPort.Signal.Source != null)
			{
				CyGraphNode<CyStaNode, CyStaEdge> dstNode = dstPort.Node;
				var srcPort = dstPort.Signal.Source;
				// Sources that are not IO cells are left unlinked here.
				var fbPort = srcPort.Comp.MappedComp as CyPkIOCell;
				if(fbPort != null)
				{
					if (fbPort.UsesFFBDirectConnect || force)
					{
						CyGraphNode<CyStaNode, CyStaEdge> srcNode = srcPort.Node ?? Graph.CreateNode(srcPort.Comp, srcPort, "." + srcPort.Name);
						Graph.CreateEdge(srcNode, dstNode, 1, dstPort);
					}
				}
			}
		}

		/// <summary>
		/// CSD interrupt fans out to every target, using 0 where most interrupt fan-outs here pass
		/// 1.
		/// </summary>
		private void CreateP4CsdCell(CyStaComp staComp)
		{
			CyHOBTOCompDefCSDCell myCompDef = (CyHOBTOCompDefCSDCell) staComp.MappedComp.CompDef;
			CreateGenericFFB(staComp);
			
			CyStaPort portIrq = staComp.GetPort(myCompDef.Irq.Name);
			if (portIrq != null && portIrq.Signal != null)
			{
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					// No check for targets already connected is made, so each call adds a fresh
					// edge per target.
					Graph.CreateEdge(portIrq.Node, dstNode, 0, dst);
				}
			}
		}

		/// <summary>
		/// Fans out the BLE interrupt and the external PA-enable output to all of their targets.
		/// </summary>
		private void CreateP4BleCell(CyStaComp staComp)
		{
			CyP4CompDefBleCell myCompDef = (CyP4CompDefBleCell) staComp.MappedComp.CompDef;
			CreateGenericFFB(staComp);

			CyStaPort portIrq = staComp.GetPort(myCompDef.Interrupt.Name);
			if (portIrq != null && portIrq.Signal != null)
			{
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					Graph.CreateEdge(portIrq.Node, dstNode, 1, dst);
				}
			}

			CyStaPort portRxExtPaEn = staComp.GetPort(myCompDef.RfExtPaEn.Name);
			if (portRxExtPaEn != null && portRxExtPaEn.Signal != null)
			{
				foreach (CyStaPort dst in portRxExtPaEn.Signal.Targets.Keys)
				{
					var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					Graph.CreateEdge(portRxExtPaEn.Node, dstNode, 1, dst);
				}
			}
		}

		/// <summary>
		/// Generic FFB nodes first, then direct edges for USB outputs that are not routed through
		/// the DSI.
		/// </summary>
		private void CreateP4UsbCell(CyStaComp staComp)
		{
			var cell = (CyP4UsbCell) staComp.MappedComp;
			var myCompDef = cell.MyCompDef;
			var chipParams = DB.MappedDesign.Chip.Params;
			var location = (CyPkFFBLocation) staComp.Location;

			CreateGenericFFB(staComp);

			foreach (var port in staComp.Ports.Values)
			{
				// An output qualifies only if it has a signal, is neither the DMA burst-end nor
				// the DMA request port, and the chip parameters report no DSI location for it at
				// this block type and id.
				if (port.Signal != null && port.MappedPort.PortDef != myCompDef.DmaBurstend &&
						port.MappedPort.PortDef != myCompDef.DmaReq &&
						chipParams.LocationOnDSI(location.BlkType.ToString(), location.BlkId, port.Name) == null &&
						port.Direction == CyDirection.OUT)
				{
					foreach (CyStaPort dst in port.Signal.Targets.Keys)
					{
						var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
						Graph.CreateEdge(port.Node, dstNode, 1, dst);
					}
				}
			}
		}

		/// <summary>
		/// The USB-PD interrupt and wakeup interrupt each fan out to all their targets.
		/// </summary>
		private void CreateP4UsbPdCell(CyStaComp staComp)
		{
			var myCompDef = (CyP4CompDefUsbPdCell) staComp.MappedComp.CompDef;

			CreateGenericFFB(staComp);

			var portIrq = staComp.GetPort(myCompDef.Interrupt.Name);
			if (portIrq != null && portIrq.Signal != null)
			{
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					Graph.CreateEdge(portIrq.Node, dstNode, 1, dst);
				}
			}
			
			portIrq = staComp.GetPort(myCompDef.InterruptWakeup.Name);
			if (portIrq != null && portIrq.Signal != null)
			{
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					var dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					Graph.CreateEdge(portIrq.Node, dstNode, 1, dst);
				}
			}
		}

		/// <summary>
		/// The IO subsystem interrupt fans out to all its targets.
		/// </summary>
		private void CreateM0S8IossCell(CyStaComp staComp)
		{
			var myCompDef = (CyM0S8CompDefIossCell) staComp.MappedComp.CompDef;
			CreateGenericFFB(staComp);

			var portIrq = staComp.GetPort(myCompDef.Interrupt.Name);
			if (portIrq != null && portIrq.Signal != null)
			{
				foreach (CyStaPort dst in portIrq.Signal.Targets.Keys)
				{
					CyGraphNode<CyStaNode, CyStaEdge> dstNode = dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name);
					Graph.CreateEdge(portIrq.Node, dstNode, 1, dst);
				}
			}
		}

		/// <summary>
		/// The RX input is linked from its source; TX, TX enable and the interrupt fan out to their
		/// targets.
		/// </summary>
		private void CreateCanCell(CyStaComp staComp)
		{
			var myCompDef = (CyPkCompDefCanCell) staComp.MappedComp.CompDef;
			CreateGenericFFB(staComp);

			{
				var portRx = staComp.GetPort(myCompDef.RX.Name);
				if (portRx != null && portRx.Signal != null)
				{
					var src = portRx.Signal.Source;
					Graph.CreateEdge(src.Node ?? Graph.CreateNode(src.Comp, src, "." + src.Name), portRx.Node, 1,
						portRx);
				}
			}

			{
				// Each of the three output ports found is expected to carry a signal, since Signal
				// is read without a null check.
				foreach (string portName
					in new string[] {myCompDef.TX.Name, myCompDef.TX_en.Name, myCompDef.Interrupt.Name})
				{
					var port = staComp.GetPort(portName);
					if (port != null)
					{
						foreach (CyStaPort dst in port.Signal.Targets.Keys)
						{
							Graph.CreateEdge(port.Node,
								dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name), 1, dst);
						}
					}
				}
			}
		}

		/// <summary>
		/// Decides whether the DRQ input is driven by a source that the chip's DMA trigger group
		/// for this DRQ accepts directly.
		/// </summary>
		private bool HasDirectDrqSource(CyStaComp staComp)
		{
			var cell = (CyPkDrqCell) staComp.MappedComp;
			var chipParams = DB.MappedDesign.Chip.Params;
			int drqId = ((CyPkDrqBoxLocation) cell.Location).DrqId;
			int triggerGroup = chipParams.TriggerGroupForDrq(drqId);

			var destPort = staComp.GetPort(cell.MyCompDef.Drq.Name);
			// Returns false when there is no DRQ port, signal or source, or when the trigger group
			// is negative, which marks a DRQ with no trigger group.
			if (destPort == null || destPort.Signal == null || destPort.Signal.Source == null || triggerGroup < 0)
			{
				return false;
			}

			var srcPort = destPort.Signal.Source;
			var srcMapped = srcPort.Comp.MappedComp;

			// A fixed-function source is checked by its block type, block id, port name and port
			// offset against the trigger group.
			if (srcMapped is CyPkFFBCell)
			{
				var ffbLocation = (CyPkFFBLocation) srcMapped.Carrier.Location;
				var mappedPort = srcPort.MappedPort;
				return chipParams.IsFFBInDmaTrigger(triggerGroup, ffbLocation.BlkType, ffbLocation.BlkId, mappedPort.PortDef.Name, mappedPort.Offset);
			}

			// A DRQ source is checked as the DMAC block's dmac_tr_out port, using block id 0 and
			// its own DrqId as the offset.
			if (srcMapped is CyPkDrqCell)
			{
				var drqLocation = (CyPkDrqBoxLocation) srcMapped.Carrier.Location;
				return chipParams.IsFFBInDmaTrigger(triggerGroup, CyPkFFBLocation.FFBType.DMAC, 0, "dmac_tr_out", drqLocation.DrqId);
			}

			return false;
		}

		/// <summary>
		/// True only for a target on a USB cell whose port definition is the DMA burst-end input.
		/// </summary>
		private bool HasDirectDrqTermout(CyStaPort dest)
		{
			var usb = dest.Comp.MappedComp as CyP4UsbCell;
			return usb != null && dest.MappedPort.PortDef == usb.MyCompDef.DmaBurstend;
		}

		/// <summary>
		/// Clocks the DRQ cell from the default clock, links its DRQ input only from an accepted
		/// direct trigger source, and links its termout only to USB burst-end inputs.
		/// </summary>
		private void CreateDrqCell(CyStaComp staComp)
		{
			var cell = (CyPkDrqCell)staComp.MappedComp;
			var myCompDef = cell.MyCompDef;
			CreateGenericFFB(staComp);

			// create edge from default clock to clock pin
			CyStaPort clkPort = staComp.GetOrCreatePort("clock", CyDirection.IN);
			var clkNode = clkPort.Node ?? Graph.CreateNode(staComp, clkPort, "." + clkPort.Name);
			// DefaultClock is ClkBus, so CreateClocks must already have assigned it.
			Graph.CreateEdge(DefaultClock, clkNode, 0, clkPort);

			var drqPort = staComp.GetPort(myCompDef.Drq.Name);

			// The edge is made only when HasDirectDrqSource accepts the source; otherwise the DRQ
			// input keeps no edge from this method.
			if (drqPort != null && drqPort.Signal != null && HasDirectDrqSource(staComp))
			{
				var srcPort = drqPort.Signal.Source;
				var src = srcPort.Node ?? Graph.CreateNode(srcPort.Comp, srcPort, "." + srcPort.Name);
				var dest = drqPort.Node ?? Graph.CreateNode(staComp, drqPort, "." + drqPort.Name);

				Graph.CreateEdge(src, dest, 1, drqPort);
			}

			var termoutPort = staComp.GetPort(myCompDef.Termout.Name);
			if (termoutPort != null && termoutPort.Signal != null)
			{
				foreach (CyStaPort stap in termoutPort.Signal.Targets.Keys)
				{
					// Termout targets other than a USB DMA burst-end input get no edge here.
					if (HasDirectDrqTermout(stap))
					{
						var dest = stap.Node ?? Graph.CreateNode(stap.Comp, stap, "." + stap.Name);
						var source = termoutPort.Node ?? Graph.CreateNode(staComp, termoutPort, "." + termoutPort.Name);

						Graph.CreateEdge(source, dest, 1, stap);
					}
				}
			}
		}

		/// <summary>
		/// Links every connected port of the smart IO cell: inputs from their signal source and
		/// outputs to all their targets.
		/// </summary>
		private void CreateP4SmartIoCell(CyStaComp staComp)
		{
			CreateGenericFFB(staComp);

			foreach (var port in staComp.Ports.Values)
			{
				if (port != null && port.Signal != null)
				{
					// for input
					if (port.Direction == CyDirection.IN)
					{
						// The input's Source is used without a null check, so connected inputs are
						// expected to have a driver.
						var src = port.Signal.Source;
						Graph.CreateEdge(src.Node ?? Graph.CreateNode(src.Comp, src, "." + src.Name), port.Node, 1,
							port);
					}
					else // for output
					{
						foreach (CyStaPort dst in port.Signal.Targets.Keys)
						{
							Graph.CreateEdge(port.Node, dst.Node ?? Graph.CreateNode(dst.Comp, dst, "." + dst.Name), 1, dst);
						}
					}
				}
			}
		}

		/// <summary>
		/// Handles signals the base model left unconnected when they run over fixed connections
		/// between pins and fixed-function blocks.
		/// </summary>
		protected override bool ConnectUnroutedSignal(CySignal signal)
		{
			// If the base class connects the signal, nothing more is done here.
			if (base.ConnectUnroutedSignal(signal)) return true;

			bool connected = false;
			CyGraphNode<CyStaNode, CyStaEdge> src;
			CyGraphNode<CyStaNode, CyStaEdge> dst;
			CyPortDef inputPort;
			
			// When the source is an IO cell FB port, only targets whose port definition has a
			// fixed pin connection are linked.
			if (signal.Source.PortDef == DB.MappedDesign.CompDefIOCell.FB)
			{
				src = Graph.GetNodeByPort(signal.Source);
				foreach (CyPort targ in signal.Targets)
				{
					dst = Graph.GetNodeByPort(targ);

					if (HasFixedConnectionToPins(targ.PortDef))
					{
						CreateUnroutedEdge(src, dst);
						connected = true;
					}
				}
			}
			else
			{
				// connecting fixed function (built in) to IO
				if (HasFixedConnectionToPins(signal.Source.PortDef))
				{
					// In this branch the names are swapped: dst holds the fixed-function source
					// node and src holds each IO target node, so the edge runs from the block to
					// the IO Input port.
					dst = Graph.GetNodeByPort(signal.Source); //Port Node
					inputPort = DB.MappedDesign.CompDefIOCell.Input;
					foreach (CyPort p in signal.Targets)
					{
						src = Graph.GetNodeByPort(p); //IO Node
						if (p.PortDef == inputPort)
						{
							CreateUnroutedEdge(dst, src);
							connected = true;
						}
					}
				}
			}
			// Returns false when no target qualified, even if the source matched one of the cases.
			return connected;
		}
		
		/// <summary>
		/// Adds a zero-delay edge and records it in the signal under the target port, but only when
		/// the target has no edge yet; a missing entry counts as empty.
		/// </summary>
		private void CreateUnroutedEdge(CyGraphNode<CyStaNode, CyStaEdge> src, CyGraphNode<CyStaNode, CyStaEdge> dst)
		{
			CyStaPort dstPort = dst.Data.Port;
			if (dstPort != null && dstPort.Signal != null)
			{
				IList<CyGraphEdge<CyStaNode, CyStaEdge>> list;
				if (!dstPort.Signal.Targets.TryGetValue(dstPort, out list) || list.Count == 0)
				{
					dstPort.Signal.AddEdge(dstPort, Graph.CreateEdge(src, dst, CyStaDelay.Zero));
				}
			}
		}

		/// <summary>
		/// Lists the port definitions that run over fixed connections to pins: LCD common and
		/// segment, the SCB serial ports, the TCPWM line outputs and the comparator output.
		/// </summary>
		private bool HasFixedConnectionToPins(CyPortDef portDef)
		{
			return (portDef == DB.MappedDesign.CompDefP4LcdCell.Common
			        || portDef == DB.MappedDesign.CompDefP4LcdCell.Segment
  			        || portDef == DB.MappedDesign.CompDefP4ScbCell.MisoM
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.MisoS
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.MosiM
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.MosiS
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.Rx
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.Tx
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.Scl
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.SclkM
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.SclkS
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.Sda
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.SelectM
			        || portDef == DB.MappedDesign.CompDefP4ScbCell.SelectS			        
			        || portDef == DB.MappedDesign.CompDefP4TcpwmCell.LineOut
			        || portDef == DB.MappedDesign.CompDefP4TcpwmCell.LineOutCompl
			        || portDef == DB.MappedDesign.CompDefP4LPCompCell.Cmpout
			);
		}
		
		/// <summary>
		/// Called from CreateClocks: it first creates a node for each connected port, then links
		/// each input from its source.
		/// </summary>
		protected void CreateM0s8ClockGenBlock(CyStaComp staComp)
		{
			var clockGenBlock = (CyM0S8ClockGenBlockCell)staComp.MappedComp;
			foreach (CyStaPort port in staComp.Ports.Values)
			{
				var name = "." + port.Name;
				if (port.Direction == CyDirection.OUT)
				{
					// Outputs that IsIgnoredPort reports are skipped, so they get no node.
					if (port.Signal != null && !IsIgnoredPort(port))
					{
						var node = Graph.CreateClockSourceNode(staComp, port,
							clockGenBlock.GetClockInfo(port.MappedPort), name);
						node.Data.Kind = node.Data.ClockInfo != null ? CyStaNodeKind.Clock : CyStaNodeKind.Driver;
						node.Data.Signal = port.Signal;
					}
				}
				else
				{
					if (port.Signal != null)
					{
						var dstNode = Graph.CreateClockSourceNode(staComp, port,
							clockGenBlock.GetClockInfo(port.MappedPort), name);
						dstNode.Data.Kind = CyStaNodeKind.Load;
						dstNode.Data.Signal = port.Signal;
					}
				}
			}

			// This second pass depends on the first, because port.Node and its Signal were set
			// there for every connected input.
			foreach (CyStaPort port in staComp.Ports.Values)
			{
				if (port.Direction != CyDirection.OUT && port.Signal != null)
				{
					var name = "." + port.Name;
					// The source comes from the signal stored on the node, which the first pass
					// copied from the port.
					var srcPort = port.Node.Data.Signal.Source;
					var src = srcPort.Node ?? Graph.CreateNode(srcPort.Comp, srcPort, name);
					var fb = srcPort.Comp.MappedComp as CyPkIOCell;
					// A source that is not an IO cell is linked with zero delay.
					if (fb == null)
					{
						Graph.CreateEdge(src, port.Node, 0, port);
					}
					else
					{
						// An IO cell source uses the port_clk_to_gclk delay from the clock-gen
						// table. The indexer throws if that key is absent, so InitTimingParams
						// must have loaded it.
						var dly = m_clkGenParam[CyM0S8CGParam.port_clk_to_gclk];
						Graph.CreateEdge(src, port.Node, dly, port);
					}
				}
			}
		}
	}
}
