/*
 * Tests the LIN_v5_0 component. Customizer finds the one customizer class by its attribute and
 * creates it. Lin wraps a placed instance with frame and signal parameters serialised into it, so
 * the host's jobs can be run: API macro generation, DRCs and property bundles. The import tests
 * run LDF and NCF text through GarlaBexFileParser into LAN or node info, then through
 * GarlaBexTypesConverter into the component's settings. They read sample files found next to this
 * source file or parse short inline texts, and check each error message and line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using LIN_v5_0;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The jobs the IDE's host starts on the class marked [CyCompDevCustomizer], for a LIN_v5_0 placed
    /// on a schematic (its parameter edit is 008's and 026's test): the instance's query is the host's.
    /// </summary>
    [Collection("serial")]
    public class P005_CustomizerTests
    {
        private static CyCustomizer Customizer()
        {
            // Single fails if no class, or more than one, carries the customizer attribute.
            Type type = typeof(CyCustomizer).Assembly.GetTypes().Single(t => t.IsDefined(typeof(CyCompDevCustomizerAttribute), false));
            return (CyCustomizer)Activator.CreateInstance(type);
        }

        /// <summary>
        /// Frames and signals are stored as serialised text in the instance's parameters; Set
        /// returns the instance, so the last call hands it back.
        /// </summary>
        private static P026_Placed Lin(CyFrameInfo[] frames, params CySignalInfo[] signals)
        {
            P026_Placed lin = new P026_Placed("LIN_v5_0");
            lin.Set("Frames", CySerializeDeserializeObject.SerializeObject(frames, true));
            return lin.Set("Signals", CySerializeDeserializeObject.SerializeObject(signals, true));
        }

        [Fact]
        public void CustomizeAPIsFillsTheMacrosFromFramesAndSignals()
        {
            // The frame is one the node subscribes to, and its signal "Speed" is 16 bits wide.
            using (P026_Placed lin = Lin(new[] { new CyFrameInfo("Status", 0, 0x10, 2) { m_direction = CyFrameDirection.SUBSCRIBE } },
                new CySignalInfo("Speed", 16, CySignalType.SCALAR, 0x10, 0) { m_defaultValue = new[] { 0 } }))
            {
                CyAPICustomizer api = new CyAPICustomizer("LIN.c", "LIN_1.c", "", new Dictionary<string, string>(), CyCustBuildTypeEnum.PROJ_SOURCE);

                // The same instance serves as both query and terminal query.
                List<CyAPICustomizer> result = Customizer().CustomizeAPIs(lin.Mgr, lin.Mgr, new[] { api }).ToList();

                Assert.Same(api, result.Single());
                // A subscribed signal gets a read macro entry but no write entry.
                Assert.Contains("l_u16 l_u16_rd_Speed", api.MacroDictionary["l_u16_rd"]);
                Assert.DoesNotContain("l_u16_wr_Speed", api.MacroDictionary["l_u16_wr"]);
            }
        }

        /// <summary>An unplaced response error signal; auto baud-rate sync on a clock whose divider is under 75 (a placed instance has no clock yet).</summary>
        [Fact]
        public void GetDRCsReportsAnUnplacedResponseErrorSignalAndASmallClockDivider()
        {
            using (P026_Placed lin = Lin(new[] { new CyFrameInfo("Status", 0, 0x10, 1) },
                new CySignalInfo("RespErr", 1, CySignalType.SCALAR, 0, 0) { m_attribute = CySignalAttribute.RESPONSE_ERROR }))
            {
                lin.Set("AutoErrorSignal", "true");
                // With the response error signal placed in a frame and the auto error signal on,
                // no DRC is raised.
                Assert.Empty(Customizer().GetDRCs(lin.Mgr));

                // Offset -1 leaves the response error signal unplaced.
                lin.Set("Signals", CySerializeDeserializeObject.SerializeObject(new[] { new CySignalInfo("RespErr", 1, CySignalType.SCALAR, -1, 0)
                    { m_attribute = CySignalAttribute.RESPONSE_ERROR } }, true));
                lin.Set("AutoBaudRateSync", "true");
                List<CyDRCInfo_v1> drcs = Customizer().GetDRCs(lin.Mgr).ToList();

                // Exactly two DRCs, both errors: first the unplaced signal, then the clock divider
                // under 75.
                Assert.Equal(2, drcs.Count);
                Assert.All(drcs, drc => Assert.Equal(CyDRCInfo_v1.CyDRCType_v1.Error, drc.Type));
                Assert.Contains("RespErr", drcs[0].Message);
                Assert.Contains("75", drcs[1].Message);
            }
        }

        [Fact]
        public void PropertyBundleOfInterfaceOneHoldsTheDesignWideFiles()
        {
            using (P026_Placed lin = new P026_Placed("LIN_v5_0"))
            {
                // The bundle arguments name the bundle ID LIN_IFC1.
                var args = lin.Args("LIN_IFC1");
                // Interface 1 provides both its own bundle and the shared LIN bundle, and carries
                // the design-wide header and source.
                Assert.Equal(new[] { "LIN_IFC1", "LIN" }, Customizer().GetProvidedBundleIDs(args).ToArray());
                CyPropertyBundleData bundle = Customizer().GetPropertyBundle(args);
                Assert.Contains("#include \"LIN_1.h\"", (string)bundle.Values["LIN_DWC_H"]);
                Assert.Contains("LIN_DWC.h", (string)bundle.Values["LIN_DWC_C"]);
                Assert.Equal((ushort)1, bundle.Values["ifcNumber"]);

                // Once the interface number is changed to 2, only LIN is provided and the
                // design-wide files are no longer in the bundle.
                lin.Set("InterfaceNumber", 2);
                Assert.Equal(new[] { "LIN" }, Customizer().GetProvidedBundleIDs(args).ToArray());
                Assert.False(Customizer().GetPropertyBundle(args).Values.ContainsKey("LIN_DWC_C"));
            }
        }
    }

    static class P005_Data
    {
        /// <summary>
        /// CallerFilePath supplies this source file's path at compile time, so the data folder is
        /// found beside the source whatever the working directory.
        /// </summary>
        public static string File(string name, [CallerFilePath] string here = "")
        {
            return Path.Combine(Path.GetDirectoryName(here), "data", "005_LINv50", name);
        }
    }

    /// <summary>Importing an LDF file: lexer, parser, tree walk and conversion into the settings.</summary>
    public class P005_ImportTests
    {
        [Fact]
        public void AnLdfFileIsParsedAndItsSlaveImported()
        {
            // parsed is passed by ref and replaced with the parser's result; it is cast to the
            // info type afterwards.
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Data.File("lights.ldf")), GarlaBexFileType.LDF, ref parsed);

            // Selecting the messages makes a failure show the error texts.
            Assert.Empty(errors.Select(e => e.m_message));
            CyLdfLANInfo lan = (CyLdfLANInfo)parsed;
            Assert.Equal("CEM", lan.Master);
            Assert.Equal(new[] { "LSM", "RSM" }, lan.Slaves);
            // LIN_speed is kept in kbps as a decimal: 19.2.
            Assert.Equal(19.2m, lan.LINSpeed);
            Assert.Equal(4, lan.Signals.Count);
            Assert.Equal(3, lan.Frames.Count);

            Assert.Equal(new[] { "LSM", "RSM" }, lan.Signals[0].SubscribedBy);
            Assert.Equal(CyInitValueType.ARRAY, lan.Signals[3].InitValue.Type);
            Assert.Equal(new[] { 0, 8 }, lan.Frames[1].SignalOffset);
            CyLdfNodeInfo lsm = lan.NodesAttributes.Single();
            Assert.Equal(0x4A4F, lsm.ProductId.SupplierId);
            Assert.Equal(new[] { "CEM_Frm1", "LSM_Frm1" }, lsm.ConfigurableFrames.Select(f => f.FrameName));

            string notes;
            // Only the slave named "LSM" is converted into the settings; notes collect remarks
            // from the conversion.
            GarlaBexProperties props = GarlaBexTypesConverter.ConvertFromLDFinfo(new GarlaBexProperties(), "LSM", lan, out notes);
            Assert.Equal(new[] { "CEM_Frm1", "LSM_Frm1" }, props.m_propertiesFrames.m_frames.Select(f => f.m_name));
            Assert.Equal(CyFrameDirection.SUBSCRIBE, props.m_propertiesFrames.m_frames[0].m_direction);
            // The node's response error signal is marked with the response-error attribute in the
            // settings.
            Assert.Equal(CySignalAttribute.RESPONSE_ERROR, props.m_propertiesSignals.m_signals.Single(x => x.m_signalName == "LSMerror").m_attribute);
            Assert.Equal((ushort)0x4A4F, props.m_propertiesConfigServices.m_supplierID);
        }

        [Fact]
        public void EverySectionOfALin21DescriptionIsRead()
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Data.File("full.ldf")), GarlaBexFileType.LDF, ref parsed);

            Assert.Empty(errors.Select(e => e.m_message));
            CyLdfLANInfo lan = (CyLdfLANInfo)parsed;
            CyLdfEventTriggeredFrameInfo et = lan.EventTriggeredFrames.Single();
            Assert.Equal("Collision", et.CollisionResolvingScheduleTable);
            Assert.Equal(new[] { "LSM_Frm1", "RSM_Frm1" }, et.Frames);
            Assert.Equal(new[] { "LeftIntLightsSwitch" }, lan.NodesAttributes[0].FaultStateSignals);
            Assert.Equal(1000, lan.NodesAttributes[0].N_As_timeout);
            // The second node's product ID has no variant, so Variant is null rather than 0.
            Assert.Null(lan.NodesAttributes[1].ProductId.Variant);
        }

        [Fact]
        public void AnNcfFileIsParsedAndItsNodeImported()
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Data.File("lsm.ncf")), GarlaBexFileType.NCF, ref parsed);

            Assert.Empty(errors.Select(e => e.m_message));
            CyNcfNodeInfo node = ((CyNcfInfo)parsed).Nodes.Single();
            Assert.Equal("LSM", node.Name);
            // SupporSid is the property's name as it stands.
            Assert.Equal(new[] { 0xB0, 0xB2 }, node.Diagnostic.SupporSid);
            Assert.Equal("LSMerror", node.StatusManagement.ResponseError);
            Assert.Equal(new[] { CyFrameDirection.PUBLISH, CyFrameDirection.SUBSCRIBE }, node.Frames.Select(f => f.Kind).ToArray());

            string notes;
            GarlaBexProperties props = GarlaBexTypesConverter.ConvertFromNCFinfo(new GarlaBexProperties(), node, out notes);
            Assert.Equal(3, props.m_propertiesSignals.m_signals.Length);
            // The initial NAD comes from the node's diagnostic section.
            Assert.Equal(0x10, props.m_propertiesTransportLayer.m_initialNad);
        }

        [Fact]
        public void EverySectionOfAnNcfIsRead()
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Data.File("full.ncf")), GarlaBexFileType.NCF, ref parsed);

            Assert.Empty(errors.Select(e => e.m_message));
            CyNcfNodeInfo node = ((CyNcfInfo)parsed).Nodes.Single();
            Assert.Equal(new[] { "9.6", "19.2" }, node.General.Bitrate.Birates);
            Assert.Equal("0x21 0x22", node.Diagnostic.NAD);
            CyNcfFrameInfo frame = node.Frames.Single();
            Assert.Equal("ETF1", frame.EventTriggeredFrame);
            Assert.Equal(32, frame.Signals[0].InitValue.Values.Single());
            Assert.Equal("TempEnc", frame.Signals[0].EncodingName);
            Assert.Equal(new[] { "Temp", "RSMerror" }, node.StatusManagement.FaultStateSignals);
        }

        [Fact]
        public void AnExportedNcfReadsBack()
        {
            object parsed = new object();
            new GarlaBexFileParser().CheckSyntaxAndParse(File.ReadAllText(P005_Data.File("lsm.ncf")), GarlaBexFileType.NCF, ref parsed);
            string notes;
            GarlaBexProperties props = GarlaBexTypesConverter.ConvertFromNCFinfo(new GarlaBexProperties(), ((CyNcfInfo)parsed).Nodes[0], out notes);
            List<string> exportNotes;
            // Settings are converted back to node info and written out as NCF text.
            string text = GarlaBexFileParser.ConvertNCFInfoToString(GarlaBexTypesConverter.ConvertToNCFInfo(props, out exportNotes));

            object again = new object();
            // The exported text must parse with no errors.
            Assert.Empty(new GarlaBexFileParser().CheckSyntaxAndParse(text, GarlaBexFileType.NCF, ref again));
            CyNcfNodeInfo node = ((CyNcfInfo)again).Nodes.Single();
            // The exported frames come back in the order of the converted settings.
            Assert.Equal(new[] { "LSM_Frm1", "CEM_Frm1" }, node.Frames.Select(f => f.Name).ToArray());
            Assert.Equal(new[] { "LeftIntLightsSwitch", "LSMerror" }, node.Frames[0].Signals.Select(x => x.Name).ToArray());
            Assert.Equal("LSMerror", node.StatusManagement.ResponseError);
        }

        /// <summary>
        /// Runs the parser on text as an LDF and casts the parsed result to CyLdfLANInfo.
        /// </summary>
        private static List<GarlaBexFileError> ParseLdf(string text, out CyLdfLANInfo lan)
        {
            object parsed = new object();
            List<GarlaBexFileError> errors = new GarlaBexFileParser().CheckSyntaxAndParse(text, GarlaBexFileType.LDF, ref parsed);
            lan = (CyLdfLANInfo)parsed;
            return errors;
        }

        private const string Header = "LIN_description_file; LIN_protocol_version = \"2.0\"; LIN_language_version = \"2.0\"; LIN_speed = 19200 kbps;\n" +
            "Nodes { Master: M, 5 ms, 0 ms; Slaves: S; }\n";
        /// <summary>
        /// Signal a is 8 bits and r is 1 bit; frame F1 carries a at bit 0 and r at bit 8, and the
        /// schedule table uses F1.
        /// </summary>
        private const string Body = "Signals { a: 8, 0, S, M; r: 1, 0, S, M; }\nFrames { F1: 0x10, S, 2 { a, 0; r, 8; } }\nSchedule_tables { T { F1 delay 10 ms; } }\n";

        [Fact]
        public void LinTwoZeroConfigurableFramesCarryTheirMessageIds()
        {
            CyLdfLANInfo lan;
            // In LIN 2.0 each configurable frame is given a message ID, here 0x1234.
            Assert.Empty(ParseLdf(Header + Body + "Node_attributes { S { LIN_protocol = \"2.0\"; configured_NAD = 2; product_id = 1, 2; response_error = r;\n" +
                "configurable_frames { F1 = 0x1234; } } }\n" +
                "Event_triggered_frames { E: 0x3A, F1; }", out lan));

            CyLdfNodeInfo node = lan.NodesAttributes.Single();
            Assert.Equal(2, node.ConfiguredNAD);
            Assert.Equal(0x1234, node.ConfigurableFrames.Single().MessageId);
            // product_id lists only two values, so no variant is set.
            Assert.Null(node.ProductId.Variant);
            Assert.Equal(new[] { "F1" }, lan.EventTriggeredFrames.Single().Frames);
            // The event-triggered frame keeps its ID 0x3A and its one associated frame.
            Assert.Equal(0x3A, lan.EventTriggeredFrames.Single().Frame_Id);
        }

        [Fact]
        public void AWideResponseErrorSignalAndAnOversizedInitialValueAreRefused()
        {
            CyLdfLANInfo lan;
            // The response error is named as a, an 8-bit signal.
            List<GarlaBexFileError> errors = ParseLdf(Header + Body + "Node_attributes { S { LIN_protocol = \"2.0\"; configured_NAD = 2; product_id = 1, 2; response_error = a;\n" +
                "configurable_frames { F1 = 1; } } }", out lan);

            Assert.Equal("Response error signal 'a' must have length = 1 bit.", errors.Single().m_message);

            // Signal a is 4 bits with initial value 16; 4 bits hold at most 15, so the value does
            // not fit.
            errors = ParseLdf(Header + "Signals { a: 4, 16, S, M; r: 1, 0, S, M; }\nFrames { F1: 0x10, S, 2 { a, 0; r, 8; } }\n" +
                "Schedule_tables { T { F1 delay 10 ms; } }\nNode_attributes { S { LIN_protocol = \"2.0\"; configured_NAD = 2; product_id = 1, 2;\n" +
                "response_error = r; configurable_frames { F1 = 1; } } }", out lan);
            Assert.Equal("The initial value of signal 'a' (frame 'F1') doesn't fit into its size.", errors.Single().m_message);
        }

        [Fact]
        public void MissingSectionsAndSyntaxErrorsAreReportedWithTheirPlace()
        {
            CyLdfLANInfo lan;
            // With the Signals section left out, the parser reports it as absent.
            List<GarlaBexFileError> errors = ParseLdf(Header + "Frames { F1: 0x10, S, 1 { a, 0; } }\nSchedule_tables { T { F1 delay 10 ms; } }\n", out lan);
            Assert.Contains("signal_def struct is absent", errors.Select(e => e.m_message));

            errors = ParseLdf(Header + "Signals { a: 8 0, S, M; }\n", out lan);
            GarlaBexFileError error = errors.First(e => e.m_lineNumber > 0);
            Assert.Equal(3, error.m_lineNumber);
        }
    }
}
