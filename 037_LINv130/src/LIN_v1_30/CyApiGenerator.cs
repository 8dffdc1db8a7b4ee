/*
 * Turns the LIN slave settings held in GarlaBexParameters into blocks of C source text. The
 * constructor first builds lookup tables: frame PIDs, signals grouped by name, maps for
 * event-triggered frames, and status-flag bit positions with per-frame masks. Generate then calls
 * the generators in a fixed order. Each generator appends to one shared StringBuilder, and its
 * text is stored in m_paramDict under a PARAM_ key. GenerateRdWrNotifDefines must run before the
 * signal read and write generators, because it fills the mask sets they consult. The emitted
 * defines, buffers, functions and switch cases refer to one another through names built from the
 * instance, signal and frame names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace LIN_v5_0
{
	/// <summary>
	/// An instance is meant for a single Generate call. Generate stores each block with
	/// Dictionary.Add, which throws ArgumentException when the key is already present, so calling
	/// Generate twice on the same m_paramDict fails at the first key. The lookup tables are built
	/// once in the constructor. Generate reads them and does not rebuild them, and it also appends
	/// to the response-error writers and the mask dictionaries. Settings changed after construction
	/// are therefore not picked up.
	/// </summary>
	public class CyApiGenerator
	{
        #region Types
        /// <summary>
        /// Layout classes that GetSignalType assigns to a signal from its width and from the bit
        /// offset of its first bit inside the starting byte. Each class selects a different emitted
        /// read or write sequence and a different set of offset, shift and mask constants. Because
        /// this enum is nested, it hides LIN_v5_0.CySignalType inside the class. Code that means
        /// the signal's own scalar or byte-array kind therefore has to write the
        /// namespace-qualified name, as GetSignalType and the generators do.
        /// </summary>
        private enum CySignalType
        {
            BOOL,   // ot one bit signal
            U8_1,   // byte signal
            U8_2,   // number of bits below 0x8 and the signal is aligned to the LSB
            U8_3,   // number of bits below 0x8 and the signal is NOT aligned to the LSB and doesn't depend on byte boundaries
            U8_4,   // number of bits below 0x8 and the signal depends on byte boundaries
            U16_1,  // 2 bytes signal
            U16_2,  // number of bits below 0x10 and the signal is aligned to the LSB
            U16_3,  // number of bits below 0x10 and the signal is NOT aligned to the LSB and doesn't depend on byte boundaries
            U16_4,  // number of bits below 0x10 and the signal depends on byte boundaries
            /// <summary>
            /// Chosen whenever the signal's own kind is a byte array, before its width or bit
            /// offset is looked at.
            /// </summary>
            BYTE_ARRAY
        }
        /// <summary>
        /// Combines a frame direction with a value width. Signals of subscribed frames map to the
        /// _RD members and signals of published frames to the _WR members. NONE covers a negative
        /// frame id, an id that no frame has, and a direction that is neither publish nor
        /// subscribe. GetSignalFrameType computes it, and the write generators filter each name
        /// group on it.
        /// </summary>
        private enum CySignalFrameType
        {
            BOOL_RD,
            U8_RD,
            U16_RD,
            BYTE_ARRAY_RD,
            BOOL_WR,
            U8_WR,
            U16_WR,
            BYTE_ARRAY_WR,
            NONE
        }
#endregion //Types
		#region Variables
        /// <summary>
        /// Output map shared with the caller. Generate adds one entry per PARAM_ key, each holding
        /// a complete generated block. Because Generate uses Add, every key must be absent before
        /// it runs.
        /// </summary>
        public Dictionary<string, string> m_paramDict;
		/// <summary>
		/// Source of every frame, signal, transport-layer flag and general option that the Fill
		/// methods and the generators read. It is never modified here.
		/// </summary>
		readonly GarlaBexParameters m_parameters;

		/// <summary>
		/// Prefix of every generated macro, buffer, array and function-local name. For example, an
		/// instance named LIN_1 with a frame named Motor yields the buffer name LIN_1_Buffer_Motor.
		/// </summary>
		readonly string m_instName = string.Empty;

        /// <summary>
        /// Filled by FillETStaff, keyed by frame index. Each value lists the positions in the
        /// signal array of the signals carried under that frame's default id. For an
        /// event-triggered frame, the id of its associated unconditional frame is used instead. A
        /// frame with no signals gets an empty array rather than a missing key.
        /// </summary>
        private Dictionary<int, int[]> frameIndexesVsRelatedSignalsIndexes =
            new Dictionary<int, int[]>();

        /// <summary>
        /// Signals grouped by name, built by FillSignalsDict. A list holds more than one entry when
        /// the same signal name appears in several frames. Most generators take the first entry as
        /// the representative of the whole group: its frame decides the direction and layout.
        /// </summary>
        private Dictionary<string, List<CySignalInfo>> m_signalsDict;
        /// <summary>
        /// Flag name to bit position in the generated status flag array, assigned in this order:
        /// unique signals, then per-frame copies of shared signals, then frames. Bits 0 and 1 are
        /// left for MRF and SRF when the transport layer is used. The same position is also emitted
        /// as the flag's handle, and split into byte pos/8 and mask 1 &lt;&lt; (pos % 8).
        /// </summary>
        private Dictionary<string, int> m_flagBitPos;
        /// <summary>
        /// Event-triggered frame name to its index among event-triggered frames only, counted in
        /// frame order. This index is the bit position in the generated etFrameFlags array: index 9
        /// means byte 1, mask 0x02.
        /// </summary>
        private Dictionary<string, int> m_frameNameVsETFlagBitPos =
            new Dictionary<string, int>();
        /// <summary>
        /// Unconditional frame name to the name of the event-triggered frame that names it as its
        /// association. Add throws if two event-triggered frames name the same unconditional frame.
        /// </summary>
        private Dictionary<string, string> m_frameNameUncondvsFrameNameET =
            new Dictionary<string, string>();
        /// <summary>
        /// One row per frame index and one column per byte of the status flag array. A set bit
        /// means that frame's case in the generated SetAssociatedFlags ORs that flag in. Each row
        /// holds the flags of the signals carried by the frame plus the frame's own flag. Bytes are
        /// built low bit first.
        /// </summary>
        private byte[,] m_frameFlagMasks;
        /// <summary>
        /// Protected identifier per frame, in frame-array order. It is computed by CalcFramePID
        /// from the frame's default id truncated to a byte.
        /// </summary>
        private byte[] m_pids;

        /// <summary>
        /// Filled only by Generate_l_bool_wr_func, and only for the response-error signal. It holds
        /// the interrupt-disabling entry, the set-to-true statements for every published copy, and
        /// the restoring exit, in that order. Generate stores it last, after the boolean writer has
        /// run.
        /// </summary>
        private StringBuilder m_responseErrorSignalSetTrueWriter = new StringBuilder();
        /// <summary>
        /// Counterpart of the set-true body holding the clear statements. It is built in the same
        /// pass with the same critical-section entry and exit around them.
        /// </summary>
        private StringBuilder m_responseErrorSignalSetFalseWriter = new StringBuilder();
        /// <summary>
        /// Long API names whose first mask computed in GenerateRdWrNotifDefines equals 0xFF. Read
        /// and write generators check it to leave out mask operations for those names. They also
        /// use a different statement shape for some layouts. The dictionary must be complete before
        /// those generators run.
        /// </summary>
        private Dictionary<string, byte> signalMasksFF = new Dictionary<string, byte>();
        /// <summary>
        /// Long API names whose first mask stayed 0. These are layouts for which no _SIG_MASK_0 is
        /// defined, such as whole-byte U8_1, aligned U16_1 and byte arrays. Write generators skip
        /// the clearing statement that would reference the undefined macro.
        /// </summary>
        private Dictionary<string, byte> signalMasks0 = new Dictionary<string, byte>();
        


        #region PARAM 
        /// <summary>
        /// Keys under which Generate stores each block. Whoever reads m_paramDict must use these
        /// exact strings; renaming a constant changes where that block appears.
        /// </summary>
        private const string PARAM_SIGNALSDEFGEN                     = "SignalsDefGen";

        private const string PARAM_FUNCPROTOTYPES                   = "FuncPrototypes";

        private const string PARAM_SLAVECONFIG                      = "slaveConfig";

        private const string PARAM_MESSAGEID                        = "messageID";

        private const string PARAM_FRAMEDATA                        = "frameData";

        private const string PARAM_PIDINFOTABLE						= "pidInfoTable";

        private const string PARAM_FRAMEDATADEFAULT                  = "frameDataDefault";

        private const string PARAM_GENERALINFO						= "generalInfo";

        private const string PARAM_SIGNALSHANDLE					= "signalsHandle";

        private const string PARAM_FLAGSHANDLE						= "flagsHandle";

        private const string PARAM_FRAMESFLAGMASK					= "framesFlagMask";

        private const string PARAM_SETASSOCIATEDFLAGS				= "setAssociatedFlags";

        private const string PARAM_GETETFLAGVALUE					= "getEtFlagValue";

        private const string PARAM_CLEARETFLAGVALUE					= "clearEtFlagValue";

        /// <summary>
        /// Keys for the read and write API blocks. There is one key per value width, each holding a
        /// dispatcher followed by the per-signal functions, or an empty string when no signal of
        /// that width and direction exists.
        /// </summary>
        private const string PARAM_BOOL_RD                          = "l_bool_rd";

        private const string PARAM_U8_RD                            = "l_u8_rd";

        private const string PARAM_U16_RD                           = "l_u16_rd";

        private const string PARAM_BYTES_RD                         = "l_bytes_rd";

        private const string PARAM_BOOL_WR                          = "l_bool_wr";

        private const string PARAM_U8_WR                            = "l_u8_wr";

        private const string PARAM_U16_WR                           = "l_u16_wr";

        private const string PARAM_BYTES_WR                         = "l_bytes_wr";

        /// <summary>
        /// Keys for the flag test and clear blocks. These blocks cover every m_flagBitPos entry
        /// plus MRF and SRF when the transport layer is used.
        /// </summary>
        private const string PARAM_FLG_TST                          = "l_flg_tst";

        private const string PARAM_FLG_CLR                          = "l_flg_clr";

        /// <summary>
        /// Keys for the response-error signal's name and its collected set and clear bodies. All
        /// three are empty strings when no signal group's first entry carries the response-error
        /// attribute.
        /// </summary>
        private const string PARAM_RESPONSE_ERROR_SIGNAL_SET_TRUE    = "ResponseErrorSignalSetTrue";

        private const string PARAM_RESPONSE_ERROR_SIGNAL_SET_FALSE   = "ResponseErrorSignalSetFalse";

        private const string PARAM_RESPONSE_ERROR_SIGNAL_NAME        = "ResponseErrorSignalName";

        #endregion //PARAM


        #endregion //Variables
		#region Constructor

        /// <summary>
        /// Stores the inputs and builds every derived table before any text is generated.
        /// FillFlagBitPosDict walks m_signalsDict, so FillSignalsDict must run before it. Every
        /// generator reads the tables built here, so they all assume the constructor has completed.
        /// Any of these steps can throw on duplicate names, for example in the Add calls of
        /// FillFlagBitPosDict and FillETStaff.
        /// </summary>
        public CyApiGenerator(Dictionary<string, string> paramDict, GarlaBexParameters parameters, string instance_name)
		{

            m_paramDict = paramDict;
			m_parameters = parameters;
            m_instName = instance_name;

            // Fill m_pids field
            FillPIDTable();
            // Fill m_signalsDict field
            FillSignalsDict();
            // Fill fields connected with Event-Triggered Frames
            FillETStaff();
            // Fill m_flagBitPos
            FillFlagBitPosDict();
		}

		#endregion //Constructor
        #region Execution
        /// <summary>
        /// Generate String parameters of general template files
        /// </summary>
        public void Generate()
        {
            // A single builder is reused for every block. After each generator the text is copied
            // into m_paramDict and the builder is emptied, so no block carries text from the one
            // before. A generator that writes nothing leaves an empty string under its key.
            StringBuilder writer = new StringBuilder();


            // The header tables are produced first. Their text does not depend on the later steps,
            // and they only read the tables built by the constructor.
            GenerateSlaveConfig(writer);
            m_paramDict.Add(PARAM_SLAVECONFIG, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateMessageID(writer);
            m_paramDict.Add(PARAM_MESSAGEID, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateSignalHandles(writer);
            m_paramDict.Add(PARAM_SIGNALSHANDLE, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateFlagHandles(writer);
            m_paramDict.Add(PARAM_FLAGSHANDLE, writer.ToString());
            writer.Remove(0, writer.Length);
 
            GenerateFrameFlagMasks(writer);
            m_paramDict.Add(PARAM_FRAMESFLAGMASK, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateSetAssociatedFlags(writer);
            m_paramDict.Add(PARAM_SETASSOCIATEDFLAGS, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateGetEtFlagValue(writer);
            m_paramDict.Add(PARAM_GETETFLAGVALUE, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateClearEtFlagValue(writer);
            m_paramDict.Add(PARAM_CLEARETFLAGVALUE, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateGeneralInfo(writer);
            m_paramDict.Add(PARAM_GENERALINFO, writer.ToString());
            writer.Remove(0, writer.Length);

            GeneratePidInfoTable(writer);
            m_paramDict.Add(PARAM_PIDINFOTABLE, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateFrameBuffersDefault(writer);
            m_paramDict.Add(PARAM_FRAMEDATADEFAULT, writer.ToString());
            writer.Remove(0, writer.Length);

            // This step must precede every read and write generator below. It fills signalMasksFF
            // and signalMasks0, which those generators consult to pick masked or unmasked
            // statements. If it moved later, every lookup would miss and masks would be referenced
            // for names that define none.
            GenerateRdWrNotifDefines(writer);
            m_paramDict.Add(PARAM_SIGNALSDEFGEN, writer.ToString());
            writer.Remove(0, writer.Length);

            GenerateFuncPrototypes(writer);
            m_paramDict.Add(PARAM_FUNCPROTOTYPES, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_bool_rd_func(writer);
            m_paramDict.Add(PARAM_BOOL_RD, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_u8_rd_func(writer);
            m_paramDict.Add(PARAM_U8_RD, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_u16_rd_func(writer);
            m_paramDict.Add(PARAM_U16_RD, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_bytes_rd_func(writer);
            m_paramDict.Add(PARAM_BYTES_RD, writer.ToString());
            writer.Remove(0, writer.Length);

            // Besides its own block, this step fills the two response-error writers. Those writers
            // are only stored at the end of Generate, so they must be read after this call.
            Generate_l_bool_wr_func(writer);
            m_paramDict.Add(PARAM_BOOL_WR, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_u8_wr_func(writer);
            m_paramDict.Add(PARAM_U8_WR, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_u16_wr_func(writer);
            m_paramDict.Add(PARAM_U16_WR, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_bytes_wr_func(writer);
            m_paramDict.Add(PARAM_BYTES_WR, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_flg_tst_func(writer);
            m_paramDict.Add(PARAM_FLG_TST, writer.ToString());
            writer.Remove(0, writer.Length);

            Generate_l_flg_clr_func(writer);
            m_paramDict.Add(PARAM_FLG_CLR, writer.ToString());
            writer.Remove(0, writer.Length);

            // This is an empty string when no group's first entry has the response-error
            // attribute. In that case the two bodies stored next are empty as well.
            m_paramDict.Add(PARAM_RESPONSE_ERROR_SIGNAL_NAME, GetResponseErrorSignalName());
            m_paramDict.Add(PARAM_RESPONSE_ERROR_SIGNAL_SET_TRUE, m_responseErrorSignalSetTrueWriter.ToString());
            m_paramDict.Add(PARAM_RESPONSE_ERROR_SIGNAL_SET_FALSE, m_responseErrorSignalSetFalseWriter.ToString());
		}
        #endregion //Execution

        #region Aux functions
        /// <summary>
        /// Formats a byte as a C unsigned hex literal with two digits. For example, 10 gives 0x0Au
        /// and 255 gives 0xFFu.
        /// </summary>
        private string GetHexByteStr(byte val)
        {
            return "0x" + val.ToString("X2") + "u";
        }

        /// <summary>
        /// Four-digit form for 16-bit values. For example, 300 gives 0x012Cu.
        /// </summary>
        private string GetHexUInt16Str (UInt16 val)
        {
            return "0x" + val.ToString("X4") + "u";
        }

        /// <summary>
        /// Picks a layout class from the signal's width and from the bit offset inside the starting
        /// byte. Examples: a byte array gives BYTE_ARRAY; length 1 gives BOOL; length 8 at start 16
        /// gives U8_1; length 5 at start 8 gives U8_2; length 3 at start 10 (offset 2) gives U8_3;
        /// length 6 at start 13 (offset 5, 5 + 6 &gt; 8) gives U8_4; length 12 at start 20 (offset
        /// 4, 4 + 12 ≤ 16) gives U16_3; length 12 at offset 6 gives U16_4.
        /// </summary>
        private CySignalType GetSignalType(CySignalInfo signal)
        {
            CySignalType retValue = CySignalType.BOOL;
            // Byte index and bit index of the signal's first bit. A start of 13 gives byte 1, bit
            // 5.
            int byteOffset = signal.m_startingIndex / 8;
            byte bitOffset = (byte)(signal.m_startingIndex % 8);
            
            if (signal.m_type == LIN_v5_0.CySignalType.BYTE_ARRAY)
            {
                retValue = CySignalType.BYTE_ARRAY;
            }
            else if (signal.m_length == 1)
            {
                retValue = CySignalType.BOOL;
            }
            else if (signal.m_length <= 8)
            {
                // An exact byte on a byte boundary. It is read or written with a single whole-byte
                // access and needs no mask.
                if ((signal.m_length == 8) && (bitOffset == 0))
                {
                    retValue = CySignalType.U8_1;
                }
                else if (bitOffset == 0)
                {
                    retValue = CySignalType.U8_2;
                }
                else if ((bitOffset + signal.m_length) <= 8)
                {
                    // The field fits inside the starting byte. With offset 2 and length 3 it ends
                    // before bit 5, so only one byte is touched.
                    retValue = CySignalType.U8_3;
                }
                else
                {
                    // The field crosses into the next byte. Offset 5 with length 6 needs bits 5 to
                    // 10, so two bytes are involved.
                    retValue = CySignalType.U8_4;
                }
            }
            else if (signal.m_length <= 16)
            {
                // Two whole bytes starting on a byte boundary. The emitted code stores the low
                // byte at the offset and the high byte one byte later.
                if ((signal.m_length == 16) && bitOffset == 0)
                {
                    retValue = CySignalType.U16_1;
                }
                else if (bitOffset == 0)
                {
                    retValue = CySignalType.U16_2;
                }
                else if ((bitOffset + signal.m_length) <= 16)
                {
                    // The field spans at most the starting byte and the next one. For example,
                    // offset 3 with length 12 ends at bit 14.
                    retValue = CySignalType.U16_3;
                }
                else
                {
                    // The field reaches a third byte. Offset 6 with length 12 covers bits 6 to 17.
                    retValue = CySignalType.U16_4;
                }
            }

            return retValue;
        }

        /// <summary>
        /// Combines the direction of the signal's frame with the width class from GetSignalType.
        /// The frame is found by the signal's frame id through FindFrame. NONE is returned for a
        /// negative id, an id that matches no frame, or a direction other than publish or
        /// subscribe. Lengths 2 to 8 fold into U8 and 9 to 16 into U16, whatever the bit offset.
        /// </summary>
        private CySignalFrameType GetSignalFrameType(CySignalInfo signal)
        {
            CySignalFrameType retValue = CySignalFrameType.NONE;

            if (signal.m_frameID >= 0)
            {
                CyFrameInfo frame = FindFrame(signal.m_frameID);
                if (frame != null)
                {
                    if (frame.m_direction == CyFrameDirection.PUBLISH)
                    {
                        switch (GetSignalType(signal))
                        {
                            case CySignalType.BOOL:
                                retValue = CySignalFrameType.BOOL_WR;
                                break;
                            case CySignalType.U8_1:
                            case CySignalType.U8_2:
                            case CySignalType.U8_3:
                            case CySignalType.U8_4:
                                retValue = CySignalFrameType.U8_WR;
                                break;
                            case CySignalType.U16_1:
                            case CySignalType.U16_2:
                            case CySignalType.U16_3:
                            case CySignalType.U16_4:
                                retValue = CySignalFrameType.U16_WR;
                                break;
                            case CySignalType.BYTE_ARRAY:
                                retValue = CySignalFrameType.BYTE_ARRAY_WR;
                                break;
                            default:
                                break;
                        }
                    }
                    else if (frame.m_direction == CyFrameDirection.SUBSCRIBE)
                    {
                        switch (GetSignalType(signal))
                        {
                            case CySignalType.BOOL:
                                retValue = CySignalFrameType.BOOL_RD;
                                break;
                            case CySignalType.U8_1:
                            case CySignalType.U8_2:
                            case CySignalType.U8_3:
                            case CySignalType.U8_4:
                                retValue = CySignalFrameType.U8_RD;
                                break;
                            case CySignalType.U16_1:
                            case CySignalType.U16_2:
                            case CySignalType.U16_3:
                            case CySignalType.U16_4:
                                retValue = CySignalFrameType.U16_RD;
                                break;
                            case CySignalType.BYTE_ARRAY:
                                retValue = CySignalFrameType.BYTE_ARRAY_RD;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            return retValue;
        }

        /// <summary>
        /// Instance name and signal name joined by an underscore. For example, LIN_1 and Speed give
        /// LIN_1_Speed.
        /// </summary>
        private string GetSignalShortApiName (CySignalInfo signal)
        {
            return m_instName + "_" + signal.m_signalName;
        }

        /// <summary>
        /// Signal and frame names concatenated with no separator. For example, Speed in frame Motor
        /// gives SpeedMotor. It serves as the m_flagBitPos key and the flag function suffix for
        /// each frame copy of a signal that appears in several frames.
        /// </summary>
        private string GetSignalFrameApiName(CySignalInfo signal, CyFrameInfo frame)
        {
            return signal.m_signalName + frame.m_name;
        }

        /// <summary>
        /// Prefix of every per-signal constant in the generated code, for example
        /// LIN_1_Speed_Motor_SIG_BYTE_OFFSET. It includes the frame name, so each frame copy of a
        /// shared signal gets its own offsets and masks. It is also the key of signalMasksFF and
        /// signalMasks0.
        /// </summary>
        private string GetSignalLongApiName (CySignalInfo signal, CyFrameInfo frame)
        {
            return m_instName + "_" + signal.m_signalName + "_" + frame.m_name;
        }
        

        /// <summary>
        /// Groups the signal array by name and keeps array order within each list. For example,
        /// Speed in frame A, then Temp, then Speed in frame B give Speed → [A copy, B copy] and
        /// Temp → [Temp]. The first array occurrence of a name therefore becomes Value[0], which
        /// most generators treat as the group's representative.
        /// </summary>
        private void FillSignalsDict ()
        {
            m_signalsDict = new Dictionary<string, List<CySignalInfo>>();
            CySignalInfo[] allSignals = m_parameters.m_linProperties.m_propertiesSignals.Signals;
            for (int i = 0; i < allSignals.Length; ++i)
            {
                if (m_signalsDict.ContainsKey(allSignals[i].m_signalName))
                {
                    m_signalsDict[allSignals[i].m_signalName].Add(allSignals[i]);
                }
                else
                {
                    // The first occurrence starts a one-element list; later occurrences are
                    // appended by the branch above.
                    m_signalsDict.Add(allSignals[i].m_signalName, new List<CySignalInfo>(new CySignalInfo[] { allSignals[i] }));
                }
            }
        }

        /// <summary>
        /// Gives every flag one bit in a single status array and records, per frame, which bits
        /// that frame sets. Positions start at 2 when the transport layer is used, leaving bits 0
        /// and 1 for MRF and SRF, and at 0 otherwise. Example with the transport layer, three
        /// unique signals (one of them carried in two frames) and three frames: signal flags get
        /// bits 2 to 4, copy flags 5 and 6, frame flags 7 to 9. curBitPos then ends at 10, and each
        /// mask row gets 2 bytes.
        /// </summary>
        private void FillFlagBitPosDict ()
        {
            // One bit array per frame, indexed like the frame array. A bit set in row i means the
            // generated case for frame i raises that flag.
            List<BitArray> frameFlagMasksBitArr = new List<BitArray>();
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;
            CySignalInfo[] allSignals = m_parameters.m_linProperties.m_propertiesSignals.Signals;
            
            for (int i = 0; i < allFrames.Length; ++i)
            {
                // (allSignals.Length Unique Normal Signals) + 
                // (allSignals.Length max number of Additional Signals) + 
                // allFrames.Length ET flags +
                // 8 for possible MRF & SRF flags
                frameFlagMasksBitArr.Add(new BitArray(allSignals.Length*2 + allFrames.Length + 8, false));
            }

            m_flagBitPos = new Dictionary<string, int>();
            int curBitPos = m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer ? 2 : 0;

            // Unique Signals
            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                // Signals without a frame and the response-error signal get no flag. A unique flag
                // is set in the row of every frame that carries any copy of the name, so receiving
                // or sending any of those frames raises it.
                if (uniqueSignalEntry.Value[0].m_frameID >= 0 &&
                    uniqueSignalEntry.Value[0].m_attribute != CySignalAttribute.RESPONSE_ERROR)
                {
                    m_flagBitPos.Add(uniqueSignalEntry.Key, curBitPos);
                    for (int frameFlagMaskBitArrInd = 0; frameFlagMaskBitArrInd < frameFlagMasksBitArr.Count; ++frameFlagMaskBitArrInd)
                    {
                        for (int sameUniqueSignalInd = 0; sameUniqueSignalInd < uniqueSignalEntry.Value.Count; ++sameUniqueSignalInd)
                        {
                            // Frames are matched on their default id, the same value that signals
                            // store in m_frameID.
                            if (uniqueSignalEntry.Value[sameUniqueSignalInd].m_frameID == allFrames[frameFlagMaskBitArrInd].m_defaultID)
                            {
                                frameFlagMasksBitArr[frameFlagMaskBitArrInd].Set(curBitPos, true);
                            }
                        }
                    }
                    curBitPos++;
                }
            }

            // Additional Signals
            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                // Only names used by several signals get per-copy flags. The loop starts at index
                // 0, so a signal carried in two frames ends up with one shared flag and two copy
                // flags, each set only in its own frame's row.
                if (uniqueSignalEntry.Value.Count > 1)
                {
                    for (int sameUniqueSignalInd = 0; sameUniqueSignalInd < uniqueSignalEntry.Value.Count; ++sameUniqueSignalInd)
                    {
                        CySignalInfo additionalSignal = uniqueSignalEntry.Value[sameUniqueSignalInd];
                        // The response-error test reads the group's first entry, so every copy
                        // follows the attribute of that first entry.
                        if (additionalSignal.m_frameID >= 0 && uniqueSignalEntry.Value[0].m_attribute != CySignalAttribute.RESPONSE_ERROR)
                        {
                            
                            CyFrameInfo additionalSignalCorrespondingFrame = FindFrame(additionalSignal.m_frameID);
                            if (additionalSignalCorrespondingFrame != null)
                            {
                                // The key comes from GetSignalFrameApiName. Add throws if two
                                // copies, or a copy and a unique signal or frame name, produce the
                                // same key.
                                m_flagBitPos.Add(GetSignalFrameApiName(additionalSignal, additionalSignalCorrespondingFrame), curBitPos);
                                for (int frameFlagMaskBitArrInd = 0; frameFlagMaskBitArrInd < frameFlagMasksBitArr.Count; ++frameFlagMaskBitArrInd)
                                {
                                    if (uniqueSignalEntry.Value[sameUniqueSignalInd].m_frameID == allFrames[frameFlagMaskBitArrInd].m_defaultID)
                                    {
                                        frameFlagMasksBitArr[frameFlagMaskBitArrInd].Set(curBitPos, true);
                                    }
                                }
                                curBitPos++;
                            }
                            
                        }
                    }
                }
            }

            // ET Frames Events
            for (int frameFlagMaskBitArrInd = 0; frameFlagMaskBitArrInd < allFrames.Length; ++frameFlagMaskBitArrInd)
            {
                if (allFrames[frameFlagMaskBitArrInd].m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    if (!string.IsNullOrEmpty(allFrames[frameFlagMaskBitArrInd].m_association))
                    {
                        // ET Frames Events
                        int uncondFrameOfETFrame = -1;
                        for (int i = 0; i < allFrames.Length; ++i)
                        {
                            if (allFrames[frameFlagMaskBitArrInd].m_association == allFrames[i].m_name)
                            {
                                uncondFrameOfETFrame = i;
                                break;
                            }
                        }
                        if (uncondFrameOfETFrame >= 0)
                        {
                            frameFlagMasksBitArr[frameFlagMaskBitArrInd] =
                                (BitArray)frameFlagMasksBitArr[frameFlagMaskBitArrInd].Clone();
                        }
                    }
                }
            }

            // Each frame gets its own flag, named after the frame and set only in that frame's
            // row. These come after all signal flags, so for three frames starting at 7 they take
            // bits 7, 8 and 9.
            for (int frameFlagMaskBitArrInd = 0; frameFlagMaskBitArrInd < allFrames.Length; ++frameFlagMaskBitArrInd)
            {
                m_flagBitPos.Add(allFrames[frameFlagMaskBitArrInd].m_name, curBitPos);
                frameFlagMasksBitArr[frameFlagMaskBitArrInd].Set(curBitPos, true);
                curBitPos++;
            }           
            // Whole bytes plus one partial byte when bits remain. For example, 10 bits give 1 + 1
            // = 2 bytes and 16 bits give 2 + 0.
            int framesMasksBytes = curBitPos / 8;
            int additionalFrameMasksByte = curBitPos % 8 == 0 ? 0 : 1;

            // New byte arrays start at zero, so the loop below only has to OR in the set bits.
            m_frameFlagMasks = new byte[allFrames.Length, framesMasksBytes + additionalFrameMasksByte];

            for (int frameIndex = 0; frameIndex < allFrames.Length; ++frameIndex)
            {
                for (int frameFlagMasksOffsetIndex = 0; frameFlagMasksOffsetIndex < framesMasksBytes + additionalFrameMasksByte; ++frameFlagMasksOffsetIndex)
                {
                    for (int boolArrayBytes = 0; boolArrayBytes < 8; ++boolArrayBytes)
                    {
                        // Bit k of mask byte j is bit j × 8 + k of the frame's row. Bits at or
                        // beyond curBitPos are never set, so the padding of the last byte stays
                        // zero. For example, bit 9 ends up in byte 1 as 0x02.
                        byte boolByte = (frameFlagMasksBitArr[frameIndex].Get(boolArrayBytes + frameFlagMasksOffsetIndex * 8)) ? (byte) 0x01 : (byte) 0x00;
                        m_frameFlagMasks[frameIndex, frameFlagMasksOffsetIndex] |= (byte) (boolByte << (boolArrayBytes));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the event-triggered lookups. For every frame it collects the indexes of the
        /// signals carried under its id; an event-triggered frame borrows the id of its associated
        /// unconditional frame. It also records the unconditional-to-event-triggered name map and
        /// sequential flag positions for the event-triggered frames. The generators later read
        /// these positions to emit the etFrameFlags byte offsets and masks.
        /// </summary>
        private void FillETStaff ()
        {
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;
            CySignalInfo[] allSignals = m_parameters.m_linProperties.m_propertiesSignals.Signals;

            for (int i = 0; i < allFrames.Length; ++i)
            {
                // Calculate frame default ID to search for
                int frameDefaultIDToSearchFor = allFrames[i].m_defaultID;
                if (allFrames[i].m_type == LIN_v5_0.CyFrameType.EVENT_TRIGGERED)
                {
                    // If current frame is Event-Triggered frame then we should search for 
                    // Unconditional frame that corresponds to this frame.
                    for (int frameInd = 0; frameInd < allFrames.Length; ++frameInd)
                    {
                        if (allFrames[i].m_association == allFrames[frameInd].m_name)
                        {
                            // The first frame whose name equals the association is used. If no
                            // frame matches, the event-triggered frame keeps searching with its
                            // own default id.
                            frameDefaultIDToSearchFor = allFrames[frameInd].m_defaultID;
                            break;
                        }
                    }
                }

                List<int> localSignalsList = new List<int>();
                for (int sigInd = 0; sigInd < allSignals.Length; ++sigInd)
                {
                    if (allSignals[sigInd].m_frameID >= 0 && allSignals[sigInd].m_frameID == frameDefaultIDToSearchFor)
                    {
                        localSignalsList.Add(sigInd);
                    }
                }
                // Keyed by frame index, so every frame gets exactly one entry, possibly an empty
                // array.
                frameIndexesVsRelatedSignalsIndexes.Add(i, localSignalsList.ToArray());

                if (allFrames[i].m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    // The association string becomes the key. A null association makes Add throw
                    // ArgumentNullException, and a repeated one throws ArgumentException.
                    m_frameNameUncondvsFrameNameET.Add(allFrames[i].m_association, allFrames[i].m_name);
                }
            }

            int etFrameCounter = 0;
            foreach (CyFrameInfo frame in allFrames)
            {
                if (frame.m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    // Positions count event-triggered frames only. With frames U1, E1, U2, E2 in
                    // that order, E1 gets 0 and E2 gets 1. The generators turn a position into
                    // byte pos/8 and mask 1 << (pos % 8).
                    m_frameNameVsETFlagBitPos.Add(frame.m_name, etFrameCounter);
                    etFrameCounter++;
                }
            }
            int framesStatusBytes = etFrameCounter / 8;
            if ((etFrameCounter % 8) > 0)
            {
                framesStatusBytes++;
            }
        }

        /// <summary>
        /// Linear search returning the first frame whose default id equals frameID, or null when
        /// none does. Callers either check the id and the null result, or reach here only after
        /// GetSignalFrameType has already found the frame.
        /// </summary>
        private CyFrameInfo FindFrame (int frameID)
        {
            CyFrameInfo correspondingFrame = null;
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;

            for (int i = 0; i < allFrames.Length; ++i)
            {
                if (allFrames[i].m_defaultID == frameID)
                {
                    correspondingFrame = allFrames[i];
                    break;
                }
            }

            return correspondingFrame;
        }

        /// <summary>
        /// Returns the first event-triggered frame, in frame order, whose association names a frame
        /// with the given default id, or null when there is none. The write generators use it to
        /// decide whether a write must also raise that event-triggered frame's flag and must
        /// therefore run inside a critical section.
        /// </summary>
        private CyFrameInfo HasAssociationFrames (int frameID)
        {
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;
            for (int i = 0; i < allFrames.Length; ++i)
            {
                if (allFrames[i].m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    CyFrameInfo frameET = allFrames[i];
                    for (int j = 0; j < allFrames.Length; ++j)
                    {
                        if (frameET.m_association == allFrames[j].m_name && allFrames[j].m_defaultID == frameID)
                        {
                            return frameET;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the LIN protected identifier. The id's bits are kept, bit 6 becomes ID0 ^ ID1 ^
        /// ID2 ^ ID4, and bit 7 becomes the inverse of ID1 ^ ID3 ^ ID4 ^ ID5. Example 0x01: P0 = 1
        /// and P1 = ~0 = 1, giving 0xC1. Example 0x3C: P0 = 0 ^ 0 ^ 1 ^ 1 = 0 and P1 = ~(0 ^ 1 ^ 1
        /// ^ 1) = 0, giving 0x3C unchanged.
        /// </summary>
        private byte CalcFramePID (byte ID)
        {
	        byte result = ID;
            byte p0 = (byte) ((ID & 0x01) ^ ((ID & 0x02) >> 1) ^ ((ID & 0x04) >> 2) ^((ID & 0x10) >> 4));
            // The ~ also inverts the upper bits of the int result, but only bit 0 of p0 and p1 is
            // used below, so the extra bits have no effect.
            byte p1 = (byte) (~((ID & 0x02) >> 1 ^ ((ID & 0x08) >> 3)  ^ ((ID & 0x10) >> 4) ^((ID & 0x20) >> 5)));

	        result |= (byte) ((p0 & 0x01)<<6);
	        result |= (byte) ((p1 & 0x01)<<7);

            return result;
        }

        /// <summary>
        /// One PID per frame, kept in frame-array order so GenerateSlaveConfig can emit the table
        /// aligned with the frame indexes used elsewhere.
        /// </summary>
        private void FillPIDTable ()
        {
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;
            m_pids = new byte[allFrames.Length];
            for (int i = 0; i < allFrames.Length; ++i)
            {
                m_pids[i] = CalcFramePID((byte)allFrames[i].m_defaultID);
            }
        }

        /// <summary>
        /// Builds a comma-separated C initialiser. For example, {0x01, 0xC1} becomes {0x01u,
        /// 0xC1u}, and an empty array becomes {}.
        /// </summary>
        private string GenerateArray(byte[] values)
        {
            StringBuilder bld = new StringBuilder("{");
            for (int i = 0; i < values.Length; i++)
            {
                bld.Append(GetHexByteStr(values[i]));
                if (i < values.Length - 1)
                {
                    bld.Append(", ");
                }
            }
            bld.Append("}");

            return bld.ToString();
        }

        /// <summary>
        /// Same initialiser for 16-bit values. For example, {0x0012} becomes {0x0012u}.
        /// </summary>
        private string GenerateArray(UInt16[] values)
        {
            StringBuilder bld = new StringBuilder("{");
            for (int i = 0; i < values.Length; i++)
            {
                bld.Append(GetHexUInt16Str(values[i]));
                if (i < values.Length - 1)
                {
                    bld.Append(", ");
                }
            }
            bld.Append("}");

            return bld.ToString();
        }

        

        /// <summary>
        /// Packs bits low bit first: bit i goes to byte i/8 at position i % 8. The result has
        /// Count/8 bytes. GenerateFrameBuffersDefault always passes frame length × 8 bits, so every
        /// bit lands in a byte.
        /// </summary>
        private byte[] ConvertBitArrayToByteArray (BitArray bitArr)
        {
            byte[] res = new byte[bitArr.Count / 8];
            for (int i = 0; i < bitArr.Count; ++i)
            {
                if (bitArr[i])
                {
                    res[i / 8] |= (byte) (1 << (i % 8));
                }
            }

            return res;
        }
        #endregion//Aux functions

        /// <summary>
        /// Wraps text at spaces so lines stay near 120 characters. From each target position it
        /// walks back to the nearest space, replaces that space with a line break, then moves one
        /// line length further. Example with a space at index 115 and a two-character line break:
        /// the break starts at 115, the next line starts at 117, and the next search starts at 237.
        /// </summary>
        private static StringBuilder StringLineBreak(string str)
        {
            // lineLength - maximum length of string before breaking off. 
            const int lineLength = 120;
            int lineCounter = lineLength;
            StringBuilder res = new StringBuilder(str);

            while (lineCounter < res.Length)
            {
                // find next space
                while (res[lineCounter] != ' ' && lineCounter > 0)
                {
                    lineCounter--;
                }

                if (lineCounter > 0)
                {
                    // The break is inserted after the space and the space removed afterwards. The
                    // break then starts exactly where the space was, which the step of lineLength
                    // + 2 relies on.
                    res.Insert(lineCounter + 1, Environment.NewLine);
                    res.Remove(lineCounter, 1);
                    lineCounter += (lineLength + 2);
                }
            }
            
            return res;
        }

        #region Signal read functions
        /// <summary>
        /// Emits the one-bit read API. It writes one function per name group whose first entry is a
        /// subscribed scalar of length 1, plus an l_bool_rd dispatcher switching on the signal
        /// handle. Each function tests the signal's bit in its frame buffer, using the offset and
        /// mask defines from GenerateRdWrNotifDefines. When no group qualifies, nothing is written
        /// and the key gets an empty string.
        /// </summary>
        private void Generate_l_bool_rd_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                // Only Value[0] is read. A subscribed name group is therefore always read from the
                // frame of its first entry.
                if (signal.m_frameID >= 0 && signal.m_length == 1 && signal.m_type == LIN_v5_0.CySignalType.SCALAR)
                {
                    CyFrameInfo frame = FindFrame(signal.m_frameID);
                    // Published signals are skipped here; the write generators handle them.
                    if (frame != null && frame.m_direction == CyFrameDirection.SUBSCRIBE)
                    {
                        string longName = GetSignalLongApiName(signal, frame);
                        funcWriter.AppendLine("/*******************************************************************************");
                        funcWriter.AppendFormat("* Function Name: l_bool_rd_{0}(void)", signal.m_signalName).AppendLine();
                        funcWriter.AppendLine("********************************************************************************");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Summary:");
                        funcWriter.AppendLine("*  Reads and returns the current value of the signal for one bit signals.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Parameters:");
                        funcWriter.AppendLine("*  None");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Return:");
                        funcWriter.AppendLine("*  Returns current value of signal.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("*******************************************************************************/");
                        funcWriter.AppendFormat("l_bool l_bool_rd_{0}(void) `=ReentrantKeil(\"l_bool_rd_{0}\")`", signal.m_signalName).AppendLine();
                        funcWriter.AppendLine("{");
                        // When the recorded mask is 0xFF the whole byte is tested. Otherwise only
                        // the signal's bit is tested, through the _SIG_MASK_0 define emitted for
                        // this long name.
                        if (signalMasksFF.ContainsKey(longName))
                        {
                            funcWriter.AppendFormat("    return ((0u != {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET])", m_instName, frame.m_name, longName).AppendLine();
                            funcWriter.AppendFormat("           ? {1}_TRUE : {1}_FALSE);", longName, m_instName).AppendLine();
                        }
                        else
                        {
                            funcWriter.AppendFormat("    return ((0u != ({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] & ", m_instName, frame.m_name, longName).AppendLine();
                            funcWriter.AppendFormat("           {0}_SIG_MASK_0)) ? {1}_TRUE : {1}_FALSE);", longName, m_instName).AppendLine();
                        }
                        funcWriter.AppendLine("}");
                        funcWriter.AppendLine();

                        // The case label uses the _SIGNAL_HANDLE define that GenerateSignalHandles
                        // emits for the same dictionary key, so the two stay linked by signal
                        // name.
                        casesWriter.AppendFormat("        case {0}_SIGNAL_HANDLE:", signal.m_signalName).AppendLine();
                        casesWriter.AppendFormat("            returnValue = l_bool_rd_{0}();", signal.m_signalName).AppendLine();
                        casesWriter.AppendLine("        break;");
                        casesWriter.AppendLine();
                    }
                }
            }

            // Returning early leaves the writer empty. No dispatcher is emitted that would call
            // functions which do not exist.
            if (casesWriter.Length == 0)
            {
                return;
            }

            // The dispatcher is written before the per-signal functions it calls. C needs them
            // declared first, and GenerateFuncPrototypes emits matching prototypes.
            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_bool_rd");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Reads and returns the current value of the signal for one bit signals.");
            writer.AppendLine("*  If an invalid signal handle is passed into the function, no action is done. ");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  sss - signal handle of the signal to read.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  Returns current value of signal. Returns non-zero value if unknown signal.");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("l_bool l_bool_rd(l_signal_handle sss) `=ReentrantKeil(\"l_bool_rd\")`");
            writer.AppendLine("{");
            writer.AppendLine("    l_bool returnValue;");
            writer.AppendLine("");
            writer.AppendLine("    switch(sss)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            // An unknown handle reads as TRUE.
            writer.AppendLine("            returnValue = " + m_instName + "_TRUE;");
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("");
            writer.AppendLine("    return(returnValue);");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");
            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }

        /// <summary>
        /// Same pattern for subscribed scalars of 2 to 8 bits, again judged by each group's first
        /// entry. The function body depends on the layout class. U8_1 to U8_3 read one byte; U8_4
        /// combines two bytes inside a critical section so that both are read without an interrupt
        /// in between.
        /// </summary>
        private void Generate_l_u8_rd_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (signal.m_frameID >= 0 && signal.m_length != 1 && signal.m_length <= 8 &&
                    signal.m_type == LIN_v5_0.CySignalType.SCALAR)
                {
                    CyFrameInfo frame = FindFrame(signal.m_frameID);
                    if (frame != null && frame.m_direction == CyFrameDirection.SUBSCRIBE)
                    {
                        string longName = GetSignalLongApiName(signal, frame);
                        funcWriter.AppendLine("/*******************************************************************************");
                        funcWriter.AppendFormat("* Function Name: l_u8_rd_{0}", signal.m_signalName).AppendLine();
                        funcWriter.AppendLine("********************************************************************************");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Summary:");
                        funcWriter.AppendLine("*  Reads and returns the current value of the signal for signals of the size");
                        funcWriter.AppendLine("*  2 - 8 bits.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Parameters:");
                        funcWriter.AppendLine("*  None");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Return:");
                        funcWriter.AppendLine("*  Returns current value of signal.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("*******************************************************************************/");
                        funcWriter.AppendFormat("l_u8 l_u8_rd_{0}(void) `=ReentrantKeil(\"l_u8_rd_{0}\")`", signal.m_signalName).AppendLine();
                        funcWriter.AppendLine("{");

                        switch (GetSignalType(signal))
                        {
                            case CySignalType.U8_1:
                                funcWriter.AppendLine("    /* Get one complete byte signal from frame */");
                                funcWriter.AppendFormat("    return({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET]);", m_instName, frame.m_name, longName).AppendLine();
                                break;
                            case CySignalType.U8_2:
                                // U8_2 masks off the bits above the field. For example, length 5
                                // uses mask 0x1F, and a mask recorded as 0xFF drops the AND.
                                if (signalMasksFF.ContainsKey(longName))
                                {
                                    funcWriter.AppendFormat("    return({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET]);", m_instName, frame.m_name, longName).AppendLine();
                                }
                                else
                                {
                                    funcWriter.AppendFormat("    return({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] &", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("                {0}_SIG_MASK_0);", longName).AppendLine();
                                }
                                break;
                            case CySignalType.U8_3:
                                // MASK_0 has ones outside the field, so its complement keeps only
                                // the field. For offset 2 and length 3, the mask is 0xC7 and the
                                // shift is 3, so the value read is (byte & 0x38) >> 3.
                                funcWriter.AppendLine("    /* Get one byte signal from the LSB, shift for correction and mask off unnecessary bit */");
                                funcWriter.AppendFormat("    return(({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] & ((l_u8) ~{2}_SIG_MASK_0)) >>", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendFormat("                {0}_SIG_BIT_SHIFT);", longName).AppendLine();
                                break;
                            case CySignalType.U8_4:
                                // The next byte, shifted left by 8 minus the bit offset, supplies
                                // the upper bits. The starting byte, shifted right by the offset,
                                // supplies the lower ones. For offset 5 and length 6, three bits
                                // come from each byte and the result is masked with 0x3F.
                                funcWriter.AppendLine("    l_u8 returnValue;");
                                funcWriter.AppendLine("    uint8 interruptState;");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                                funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* OR and mask left shifted MSB and right shifted LSB */");
                                funcWriter.AppendFormat("    returnValue = ((((l_u8)({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u] <<", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendFormat("                (8u  - {0}_SIG_BIT_OFFSET))) | ", longName).AppendLine();
                                funcWriter.AppendFormat("            ( (l_u8) ({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] >>", m_instName, frame.m_name, longName).AppendLine();
                                if (signalMasksFF.ContainsKey(longName))
                                {
                                    funcWriter.AppendFormat("                {0}_SIG_BIT_OFFSET))));", longName).AppendLine();
                                }
                                else
                                {
                                    funcWriter.AppendFormat("                {0}_SIG_BIT_OFFSET))) &", longName).AppendLine();
                                    funcWriter.AppendFormat("                {0}_SIG_MASK_0);", longName).AppendLine();
                                }
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                                funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    return(returnValue);");
                                break;
                            default:
                                continue;
                        }

                        funcWriter.AppendLine("}");
                        funcWriter.AppendLine();

                        casesWriter.AppendFormat("        case {0}_SIGNAL_HANDLE:", signal.m_signalName).AppendLine();
                        casesWriter.AppendFormat("            returnValue = l_u8_rd_{0}();", signal.m_signalName).AppendLine();
                        casesWriter.AppendLine("        break;");
                        casesWriter.AppendLine();
                    }
                }
            }

            if (casesWriter.Length == 0)
            {
                return;
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_u8_rd");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Reads and returns the current value of the signal for signals of the size");
            writer.AppendLine("*  2 - 8 bits. If an invalid signal handle is passed into the function, no");
            writer.AppendLine("*  action is done.");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  sss - signal handle of the signal to read.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  Returns current value of signal.");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("l_u8 l_u8_rd(l_signal_handle sss) `=ReentrantKeil(\"l_u8_rd\")`");
            writer.AppendLine("{");
            writer.AppendLine("    l_u8 returnValue;");
            writer.AppendLine("");
            writer.AppendLine("    switch(sss)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            // An unknown handle reads as 0xFF.
            writer.AppendLine("            returnValue = (l_u8) 0xFFu;");
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("");
            writer.AppendLine("    return(returnValue);");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");
            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }

        /// <summary>
        /// Counterpart for subscribed scalars of 9 to 16 bits. Every layout reads two or three
        /// buffer bytes inside a critical section and joins them with the instance's SWAP_U8_TO_U16
        /// macro. Its first argument is always the byte at the higher offset. Unknown handles in
        /// the dispatcher read as 0xFFFF.
        /// </summary>
        private void Generate_l_u16_rd_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (signal.m_frameID >= 0 && signal.m_length > 8 && signal.m_length <= 16 &&
                    signal.m_type == LIN_v5_0.CySignalType.SCALAR)
                {
                    CyFrameInfo frame = FindFrame(signal.m_frameID);
                    if (frame != null && frame.m_direction == CyFrameDirection.SUBSCRIBE)
                    {
                        string longName = GetSignalLongApiName(signal, frame);
                        funcWriter.AppendLine("/*******************************************************************************");
                        funcWriter.AppendFormat("* Function Name: l_u16_rd_{0}", signal.m_signalName).AppendLine();
                        funcWriter.AppendLine("********************************************************************************");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Summary:");
                        funcWriter.AppendLine("*  Reads and returns the current value of the signal for signals of the size");
                        funcWriter.AppendLine("*  2 - 8 bits.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Parameters:");
                        funcWriter.AppendLine("*  None");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Return:");
                        funcWriter.AppendLine("*  Returns current value of signal.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("*******************************************************************************/");
                        funcWriter.AppendFormat("l_u16 l_u16_rd_{0}(void) `=ReentrantKeil(\"l_u16_rd_{0}\")`", signal.m_signalName).AppendLine();
                        funcWriter.AppendLine("{");

                        switch (GetSignalType(signal))
                        {
                            case CySignalType.U16_1:
                                funcWriter.AppendLine("    l_u16 returnValue;");
                                funcWriter.AppendLine("    uint8 interruptState;");
                                funcWriter.AppendLine("    l_u16 tmpByte1;");
                                funcWriter.AppendLine("    l_u16 tmpByte2;");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                                funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                                funcWriter.AppendLine("");
                                // U16_1 passes the byte at offset + 1 first and the byte at the
                                // offset second.
                                funcWriter.AppendFormat("    tmpByte1 = (l_u16) {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u];", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendFormat("    tmpByte2 = (l_u16) {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET];", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Swap MSB and LSB */");
                                funcWriter.AppendFormat("    returnValue = {0}_SWAP_U8_TO_U16(tmpByte1, tmpByte2);", m_instName).AppendLine();
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                                funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    return(returnValue);");
                                break;
                            case CySignalType.U16_2:
                                funcWriter.AppendLine("    l_u16 returnValue;");
                                funcWriter.AppendLine("    uint8 interruptState;");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                                funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Mask MSB and swap MSB and LSB */");
                                funcWriter.AppendFormat("    returnValue = {0}_SWAP_U8_TO_U16(", m_instName).AppendLine();
                                // U16_2 masks only the upper byte. Length 12 gives mask 0xFF >> 4
                                // = 0x0F, and a mask recorded as 0xFF drops the AND.
                                if (signalMasksFF.ContainsKey(longName))
                                {
                                    funcWriter.AppendFormat("            ({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u]),", m_instName, frame.m_name, longName).AppendLine();
                                }
                                else
                                {
                                    funcWriter.AppendFormat("            (((l_u16) {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u]) &", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("                ((l_u16) {0}_SIG_MASK_0)),", longName).AppendLine();
                                }
                                funcWriter.AppendFormat("             {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET]);", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                                funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    return(returnValue);");
                                break;
                            case CySignalType.U16_3:
                                funcWriter.AppendLine("    l_u16 returnValue;");
                                funcWriter.AppendLine("    uint8 interruptState;");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                                funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                                funcWriter.AppendLine("");
                                // U16_3 joins the two bytes and then shifts right by the bit
                                // offset, which moves the field down to bit 0.
                                funcWriter.AppendFormat("    returnValue = ({0}_SWAP_U8_TO_U16(", m_instName).AppendLine();
                                funcWriter.AppendFormat("            {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u],", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendFormat("            {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET])) >>", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendFormat("            {0}_SIG_BIT_OFFSET;", longName).AppendLine();
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                                funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    return(returnValue);");
                                break;
                            case CySignalType.U16_4:
                                // U16_4 spans three bytes and uses the shift constants from
                                // GenerateRdWrNotifDefines. For offset 6 and length 12, SHIFT_0 =
                                // 24 − 6 − 12 = 6 and SHIFT_1 = 6 − (8 − 6) = 4.
                                funcWriter.AppendLine("    l_u16 tmp1;");
                                funcWriter.AppendLine("    l_u8  tmp2;");
                                funcWriter.AppendLine("    uint8 interruptState;");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                                funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Swap MSB and ISB. Shift it to the left. */");
                                funcWriter.AppendFormat("    tmp1 = ({0}_SWAP_U8_TO_U16(", m_instName).AppendLine();
                                funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 2u],", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u])) <<", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendFormat("    {0}_SIG_SHIFT_0;", longName).AppendLine();
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Mask LO8(tmp1) and OR with shifted to the right LSB */");
                                funcWriter.AppendFormat("    tmp2 = ((LO8(tmp1)) & ((l_u8) ~{0}_SIG_MASK_0)) |", longName).AppendLine();
                                funcWriter.AppendFormat("    ({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] >>", m_instName, frame.m_name, longName).AppendLine();
                                funcWriter.AppendFormat("            (8u - {0}_SIG_SHIFT_0));", longName).AppendLine();
                                funcWriter.AppendLine("");
                                funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                                funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                                funcWriter.AppendLine("");
                                funcWriter.AppendFormat("    return ({0}_SWAP_U8_TO_U16(HI8(tmp1), tmp2) >>", m_instName).AppendLine();
                                funcWriter.AppendFormat("       {0}_SIG_SHIFT_1);", longName).AppendLine();
                                break;
                            default:
                                continue;
                        }

                        funcWriter.AppendLine("}");
                        funcWriter.AppendLine();

                        casesWriter.AppendFormat("        case {0}_SIGNAL_HANDLE:", signal.m_signalName).AppendLine();
                        casesWriter.AppendFormat("            returnValue = l_u16_rd_{0}();", signal.m_signalName).AppendLine();
                        casesWriter.AppendLine("        break;");
                        casesWriter.AppendLine();
                    }
                }
            }

            if (casesWriter.Length == 0)
            {
                return;
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_u16_rd");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Reads and returns the current value of the signal for signals of the size");
            writer.AppendLine("*  2 - 8 bits. If an invalid signal handle is passed into the function, no");
            writer.AppendLine("*  action is done.");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  sss - signal handle of the signal to read.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  Returns current value of signal.");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("l_u16 l_u16_rd(l_signal_handle sss) `=ReentrantKeil(\"l_u16_rd\")`");
            writer.AppendLine("{");
            writer.AppendLine("    l_u16 returnValue;");
            writer.AppendLine("");
            writer.AppendLine("    switch(sss)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            writer.AppendLine("            returnValue = (l_u16) 0xFFFFu;");
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("");
            writer.AppendLine("    return (returnValue);");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");
            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }

        /// <summary>
        /// Byte-array read API. Each per-signal function copies count bytes, beginning at byte
        /// start of the signal, from its frame buffer into pData. The copy runs inside a critical
        /// section so the bytes come from one consistent buffer state. The generated code leaves
        /// keeping start + count within the array to the caller.
        /// </summary>
        private void Generate_l_bytes_rd_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (signal.m_frameID >= 0 && signal.m_type == LIN_v5_0.CySignalType.BYTE_ARRAY)
                {
                    CyFrameInfo frame = FindFrame(signal.m_frameID);
                    if (frame != null && frame.m_direction == CyFrameDirection.SUBSCRIBE)
                    {
                        string longName = GetSignalLongApiName(signal, frame);
                        funcWriter.AppendLine("/*******************************************************************************");
                        funcWriter.AppendFormat("* Function Name: l_bytes_rd_{0}", signal.m_signalName).AppendLine();
                        funcWriter.AppendLine("********************************************************************************");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Summary:");
                        funcWriter.AppendLine("*  Reads and returns the current values of the selected bytes in the signal.");
                        funcWriter.AppendLine("*  The sum of the \"start\" and \"count\" parameters must never be greater than the");
                        funcWriter.AppendLine("*  length of the byte array. Note that when the sum of \"start\" and \"count\" is");
                        funcWriter.AppendLine("*  greater than the length of the signal byte array then an accidental data is");
                        funcWriter.AppendLine("*  read.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("*  If an invalid signal handle is passed into the function, no action is done.");
                        funcWriter.AppendLine("*  Assume that a byte array is 8 bytes long, numbered 0 to 7. Reading bytes from");
                        funcWriter.AppendLine("*  2 to 6 from userselected array requires start to be 2 (skipping byte 0 and 1)");
                        funcWriter.AppendLine("*  and count to be 5. In this case byte 2 is written to user_selected_array[0]");
                        funcWriter.AppendLine("*  and all consecutive bytes are written into user_selected_array in ascending");
                        funcWriter.AppendLine("*  order.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Parameters:");
                        funcWriter.AppendLine("*  start - First byte to read from.");
                        funcWriter.AppendLine("*  count - Number of bytes to read.");
                        funcWriter.AppendLine("*  data  - Pointer to array, in which the data read from the signal is stored.");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("* Return:");
                        funcWriter.AppendLine("*  None");
                        funcWriter.AppendLine("*");
                        funcWriter.AppendLine("*******************************************************************************/");
                        funcWriter.AppendFormat("void l_bytes_rd_{0}(l_u8 start, l_u8 count, l_u8 pData[]) `=ReentrantKeil(\"l_bytes_rd_{0}\")`", signal.m_signalName).AppendLine();
                        funcWriter.AppendLine("{");
                        funcWriter.AppendLine("    l_u8 i;");
                        funcWriter.AppendLine("    uint8 interruptState;");
                        funcWriter.AppendLine("");
                        funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                        funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                        funcWriter.AppendLine("");
                        funcWriter.AppendLine("    for(i = 0u; i < count; i++)");
                        funcWriter.AppendLine("    {");
                        // The source index is the signal's byte offset plus start plus the loop
                        // index. For offset 2 and start 3, buffer bytes 5, 6 and onward go to
                        // pData[0], pData[1] and onward.
                        funcWriter.AppendFormat("        pData[i] = {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + start + i];", m_instName, frame.m_name, longName).AppendLine();
                        funcWriter.AppendLine("    }");
                        funcWriter.AppendLine("");
                        funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                        funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                        funcWriter.AppendLine("}");
                        funcWriter.AppendLine();

                        casesWriter.AppendFormat("        case {0}_SIGNAL_HANDLE:", signal.m_signalName).AppendLine();
                        casesWriter.AppendFormat("            l_bytes_rd_{0}(start, count, pData);", signal.m_signalName).AppendLine();
                        casesWriter.AppendLine("        break;");
                        casesWriter.AppendLine();
                    }
                }
            }

            if (casesWriter.Length == 0)
            {
                return;
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_bytes_rd");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Reads and returns the current values of the selected bytes in the signal.");
            writer.AppendLine("*  The sum of the \"start\" and \"count\" parameters must never be greater than the");
            writer.AppendLine("*  length of the byte array. Note that when the sum of \"start\" and \"count\" is");
            writer.AppendLine("*  greater than the length of the signal byte array then an accidental data is");
            writer.AppendLine("*  read.");
            writer.AppendLine("*");
            writer.AppendLine("*  If an invalid signal handle is passed into the function, no action is done.");
            writer.AppendLine("*  Assume that a byte array is 8 bytes long, numbered 0 to 7. Reading bytes from");
            writer.AppendLine("*  2 to 6 from userselected array requires start to be 2 (skipping byte 0 and 1)");
            writer.AppendLine("*  and count to be 5. In this case byte 2 is written to user_selected_array[0]");
            writer.AppendLine("*  and all consecutive bytes are written into user_selected_array in ascending");
            writer.AppendLine("*  order.");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  sss   - Signal handle of the signal to read.");
            writer.AppendLine("*  start - First byte to read from.");
            writer.AppendLine("*  count - Number of bytes to read.");
            writer.AppendLine("*  data  - Pointer to array, in which the data read from the signal is stored.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  None");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("void l_bytes_rd(l_signal_handle sss, l_u8 start, l_u8 count, l_u8* pData)`=ReentrantKeil(\"l_bytes_rd\")`");
            writer.AppendLine("{");
            writer.AppendLine("    switch(sss)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            // An unknown handle does nothing, and nothing is returned.
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");
            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }
        #endregion //Signal read functions

        #region Signal write functions
        /// <summary>
        /// One-bit write API for published signals. Unlike the readers, each function updates every
        /// frame copy of the name that is a published one-bit signal, so one call keeps all copies
        /// equal. For the response-error signal, the same statements, wrapped in critical-section
        /// entry and exit, are also copied into the two member writers that Generate stores.
        /// </summary>
        private void Generate_l_bool_wr_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                // New builders for each name group. They gather the set and clear statements for
                // all copies of that group.
                StringBuilder setTrueWriter = new StringBuilder();
                StringBuilder setFalseWriter = new StringBuilder();
                CySignalInfo signal = uniqueSignalEntry.Value[0];

                // The group's first entry decides whether a function is written at all. Later
                // copies are filtered again inside the loop.
                if (GetSignalFrameType(signal) == CySignalFrameType.BOOL_WR)
                {
                    for (int sameSignalInd = 0; sameSignalInd < uniqueSignalEntry.Value.Count; ++sameSignalInd)
                    {
                        signal = uniqueSignalEntry.Value[sameSignalInd];
                        if (GetSignalFrameType(signal) == CySignalFrameType.BOOL_WR)
                        {
                            CyFrameInfo frame = FindFrame(signal.m_frameID);
                            string longName = GetSignalLongApiName(signal, frame);
                            // A one-bit mask is 1 << offset and is never 0, so this branch is
                            // taken. Setting ORs the mask in, and clearing ANDs with its
                            // complement.
                            if (!signalMasks0.ContainsKey(longName))
                            {
                                setTrueWriter.AppendFormat("        {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] |= ", m_instName, frame.m_name, longName).AppendLine();
                                setTrueWriter.AppendFormat("                            {0}_SIG_MASK_0;", longName).AppendLine();
                                setFalseWriter.AppendFormat("        {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] &= ", m_instName, frame.m_name, longName).AppendLine();
                                setFalseWriter.AppendFormat("                            (l_u8) ~{0}_SIG_MASK_0;", longName).AppendLine();
                            }
                        }
                    }

                    funcWriter.AppendLine("/*******************************************************************************");
                    // After the loop, signal holds the group's last entry. Its name is the group's
                    // name, and its frame is the one checked for an event-triggered association
                    // below.
                    funcWriter.AppendFormat("* Function Name: l_bool_wr_{0}", signal.m_signalName).AppendLine();
                    funcWriter.AppendLine("********************************************************************************");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Summary:");
                    funcWriter.AppendLine("*  Sets the current value of the signal for one bit signals to v.");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Parameters:");
                    funcWriter.AppendLine("*  v - value of the signal to be set.");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Return:");
                    funcWriter.AppendLine("*  None");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Reentrant:");
                    funcWriter.AppendLine("*  No");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("*******************************************************************************/");
                    funcWriter.AppendFormat("void l_bool_wr_{0}(l_bool v)", signal.m_signalName).AppendLine();
                    funcWriter.AppendLine("{");

                    CyFrameInfo etFrame = HasAssociationFrames(signal.m_frameID);
                    bool hasETFrame = etFrame != null;
                    StringBuilder criticalSectionWriter = new StringBuilder();

                    // Interrupts are disabled only when response-error bodies are built or when an
                    // event-triggered flag has to be set along with the data.
                    if (signal.m_attribute == CySignalAttribute.RESPONSE_ERROR || hasETFrame)
                    {
                        funcWriter.AppendLine("    uint8 interruptState;");
                        criticalSectionWriter.AppendLine("");
                        criticalSectionWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                        criticalSectionWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                        criticalSectionWriter.AppendLine("");
                        // The entry text is kept in criticalSectionWriter so that the exported
                        // response-error bodies can start with the same lines.
                        funcWriter.Append(criticalSectionWriter.ToString());
                    }

                    funcWriter.AppendLine("    if(0u != v)");
                    funcWriter.AppendLine("    {");
                    funcWriter.Append(setTrueWriter.ToString());
                    funcWriter.AppendLine("    }");
                    funcWriter.AppendLine("    else");
                    funcWriter.AppendLine("    {");
                    funcWriter.Append(setFalseWriter.ToString());
                    funcWriter.AppendLine("    }");

                    if (hasETFrame)
                    {
                        funcWriter.AppendLine("    /* Set appropriate Event-Triggered frames flags */");
                        // Raises the partner event-triggered frame's bit in etFrameFlags. The name
                        // suffix is the position divided by 8, so position 9 selects the
                        // _FLAG_BYTE_OFFSET_1 and _FLAG_MASK_1 defines from
                        // GenerateFrameFlagMasks.
                        funcWriter.AppendFormat("    {0}_etFrameFlags[{0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}] |= \n",
                            m_instName, etFrame.m_name, m_frameNameVsETFlagBitPos[etFrame.m_name] / 8);
                        funcWriter.AppendFormat("    {0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_MASK_{2};\n",
                            m_instName, etFrame.m_name, m_frameNameVsETFlagBitPos[etFrame.m_name] / 8);
                    }

                    // Each exported body becomes entry, set or clear statements, then exit, so it
                    // can stand on its own outside this function.
                    if (signal.m_attribute == CySignalAttribute.RESPONSE_ERROR)
                    {
                        m_responseErrorSignalSetTrueWriter.Append(criticalSectionWriter.ToString());
                        m_responseErrorSignalSetTrueWriter.Append(setTrueWriter.ToString());
                        m_responseErrorSignalSetFalseWriter.Append(criticalSectionWriter.ToString());
                        m_responseErrorSignalSetFalseWriter.Append(setFalseWriter.ToString());

                        // A new builder holds only the exit text. That text closes this function
                        // and both exported bodies.
                        criticalSectionWriter = new StringBuilder();
                        criticalSectionWriter.AppendLine("");
                        criticalSectionWriter.AppendLine("    /* Restore global interrupt enable state */");
                        criticalSectionWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                        funcWriter.Append(criticalSectionWriter.ToString());
                        m_responseErrorSignalSetTrueWriter.Append(criticalSectionWriter.ToString());
                        m_responseErrorSignalSetFalseWriter.Append(criticalSectionWriter.ToString());
                    }
                    else if (hasETFrame)
                    {
                        funcWriter.AppendLine("");
                        funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                        funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                    }

                    funcWriter.AppendLine("}");
                    funcWriter.AppendLine();

                    // One dispatcher case per name group. All copies share the group's handle.
                    casesWriter.AppendFormat("        case {0}_SIGNAL_HANDLE:", signal.m_signalName).AppendLine();
                    casesWriter.AppendFormat("            l_bool_wr_{0}(v);", signal.m_signalName).AppendLine();
                    casesWriter.AppendLine("        break;");
                    casesWriter.AppendLine();
                }
            }

            if (casesWriter.Length == 0)
            {
                return;
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_bool_wr");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Sets the current value of the signal for one bit signals to \"v\".");
            writer.AppendLine("*  If an invalid signal handle is passed into the function, no action is done. ");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  sss - signal handle of the signal to be set.");
            writer.AppendLine("*  v - value of the signal to be set.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  None");
            writer.AppendLine("*");
            writer.AppendLine("* Reentrant:");
            writer.AppendLine("*  No");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("void l_bool_wr(l_signal_handle sss, l_bool v)");
            writer.AppendLine("{");
            writer.AppendLine("    switch(sss)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");
            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
        }

        /// <summary>
        /// Write API for published signals of 2 to 8 bits. It writes every U8 frame copy of the
        /// group in one function, choosing statements per copy by layout class and by the recorded
        /// masks.
        /// </summary>
        private void Generate_l_u8_wr_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (GetSignalFrameType(signal) == CySignalFrameType.U8_WR)
                {
                    funcWriter.AppendLine("/*******************************************************************************");
                    funcWriter.AppendFormat("* Function Name: l_u8_wr_{0}", signal.m_signalName).AppendLine();
                    funcWriter.AppendLine("********************************************************************************");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Summary:");
                    funcWriter.AppendLine("*  Sets the current value of the signal for signals of the size 2 - 8 bits to v.");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Parameters:");
                    funcWriter.AppendLine("*  v   - value of the signal to be set.");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Return:");
                    funcWriter.AppendLine("*  None");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Reentrant:");
                    funcWriter.AppendLine("*  No");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("*******************************************************************************/");
                    funcWriter.AppendFormat("void l_u8_wr_{0}(l_u8 v)", signal.m_signalName).AppendLine();
                    funcWriter.AppendLine("{");

                    // A critical section is needed when any copy needs a read-modify-write, which
                    // is the case for U8_2 to U8_4. A U8_1 copy is a plain byte store.
                    bool needCriticalSection = false;
                    for (int sameSignalInd = 0; sameSignalInd < uniqueSignalEntry.Value.Count; ++sameSignalInd)
                    {
                        if (GetSignalType(uniqueSignalEntry.Value[sameSignalInd]) == CySignalType.U8_2 ||
                            GetSignalType(uniqueSignalEntry.Value[sameSignalInd]) == CySignalType.U8_3 ||
                            GetSignalType(uniqueSignalEntry.Value[sameSignalInd]) == CySignalType.U8_4)
                        {
                            needCriticalSection = true;
                        }
                    }

                    // signal is still Value[0] at this point, so the event-triggered check uses
                    // the first copy's frame.
                    CyFrameInfo etFrame = HasAssociationFrames(signal.m_frameID);
                    bool hasETFrame = etFrame != null;

                    if (needCriticalSection || hasETFrame)
                    {
                        funcWriter.AppendLine("    uint8 interruptState;");
                        funcWriter.AppendLine("");
                        funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                        funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                        funcWriter.AppendLine("");
                    }

                    for (int sameSignalInd = 0; sameSignalInd < uniqueSignalEntry.Value.Count; ++sameSignalInd)
                    {
                        signal = uniqueSignalEntry.Value[sameSignalInd];
                        if (GetSignalFrameType(signal) == CySignalFrameType.U8_WR)
                        {
                            CyFrameInfo frame = FindFrame(signal.m_frameID);
                            string longName = GetSignalLongApiName(signal, frame);

                            switch (GetSignalType(signal))
                            {
                                case CySignalType.U8_1:
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] = v;", m_instName, frame.m_name, longName).AppendLine();
                                    break;
                                case CySignalType.U8_2:
                                    // U8_2 clears the low bits and then ORs in the masked value.
                                    // For length 5 that is &= ~0x1F, then |= v & 0x1F.
                                    if (!signalMasks0.ContainsKey(longName))
                                    {
                                        funcWriter.AppendLine("    /* Clear bits to be set */");
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] &=", m_instName, frame.m_name, longName).AppendLine();
                                        funcWriter.AppendFormat("                  (l_u8) ~{0}_SIG_MASK_0;", longName).AppendLine();
                                        funcWriter.AppendLine("");
                                    }
                                    if (!signalMasksFF.ContainsKey(longName))
                                    {
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] |=", m_instName, frame.m_name, longName).AppendLine();
                                        funcWriter.AppendFormat("                    ((l_u8) (v & {0}_SIG_MASK_0));", longName).AppendLine();
                                    }
                                    else
                                    {
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] |= v;", m_instName, frame.m_name, longName).AppendLine();
                                    }
                                    break;
                                case CySignalType.U8_3:
                                    // MASK_0 has ones outside the field, so &= MASK_0 clears only
                                    // the field before the shifted value is ORed in. Mask 0xC7
                                    // with shift 3 places v in bits 3 to 5.
                                    funcWriter.AppendLine("    /* Clear bits to be written */");
                                    if (!signalMasksFF.ContainsKey(longName))
                                    {
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] &= {2}_SIG_MASK_0;", m_instName, frame.m_name, longName).AppendLine();
                                    }
                                    funcWriter.AppendLine("");
                                    funcWriter.AppendLine("    /* And OR with shifted and masked value  */");
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] |= ", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("        ((l_u8) (v << {0}_SIG_BIT_SHIFT));", longName).AppendLine();
                                    break;
                                case CySignalType.U8_4:
                                    // The value is split over two bytes. For offset 5 and length
                                    // 6, MASK_0 = 0xE0 and MASK_1 = 0xFF >> (16 − 11) = 0x07. Bits
                                    // 0 to 2 of v land in bits 5 to 7, and bits 3 to 5 land in
                                    // bits 0 to 2 of the next byte.
                                    funcWriter.AppendLine("    /* Write LSB part of value: clear LSB and OR with left shifted and masked value  */");
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] =", m_instName, frame.m_name, longName).AppendLine();
                                    if (signalMasksFF.ContainsKey(longName))
                                    {
                                        funcWriter.AppendFormat("        {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] |", m_instName, frame.m_name, longName).AppendLine();
                                    }
                                    else
                                    {
                                        funcWriter.AppendFormat("        ({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] &", m_instName, frame.m_name, longName).AppendLine();
                                        funcWriter.AppendFormat("           ((l_u8) ~{0}_SIG_MASK_0)) |", longName).AppendLine();
                                    }
                                    if (signalMasksFF.ContainsKey(longName))
                                    {
                                        funcWriter.AppendFormat("        (((l_u8) (v << {0}_SIG_BIT_OFFSET)));", longName).AppendLine();
                                    }
                                    else
                                    {
                                        funcWriter.AppendFormat("        (((l_u8) (v << {0}_SIG_BIT_OFFSET)) &", longName).AppendLine();
                                        funcWriter.AppendFormat("            {0}_SIG_MASK_0);", longName).AppendLine();
                                    }
                                    funcWriter.AppendLine("");
                                    funcWriter.AppendLine("    /* Write MSB part of value: clear MSB and OR with right shifted and masked value  */");
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u] =", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("        ({0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u] &", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("            ((l_u8) ~{0}_SIG_MASK_1)) |", longName).AppendLine();
                                    funcWriter.AppendFormat("        (((l_u8)(v >> (8u - {0}_SIG_BIT_OFFSET))) &", longName).AppendLine();
                                    funcWriter.AppendFormat("            {0}_SIG_MASK_1);", longName).AppendLine();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    if (hasETFrame)
                    {
                        funcWriter.AppendLine("    /* Set appropriate Event-Triggered frames flags */");
                        funcWriter.AppendFormat("    {0}_etFrameFlags[{0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}] |=\n",
                            m_instName, etFrame.m_name, m_frameNameVsETFlagBitPos[etFrame.m_name] / 8);
                        funcWriter.AppendFormat("    {0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_MASK_{2};\n",
                            m_instName, etFrame.m_name, m_frameNameVsETFlagBitPos[etFrame.m_name] / 8);
                    }

                    // The exit uses the same condition as the entry, so interruptState is only
                    // referenced where it was declared.
                    if (needCriticalSection || hasETFrame)
                    {
                        funcWriter.AppendLine("");
                        funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                        funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                    }

                    funcWriter.AppendLine("}");
                    funcWriter.AppendLine();
                    funcWriter.AppendLine();

                    casesWriter.AppendFormat("        case {0}_SIGNAL_HANDLE:", signal.m_signalName).AppendLine();
                    casesWriter.AppendFormat("            l_u8_wr_{0}(v);", signal.m_signalName).AppendLine();
                    casesWriter.AppendLine("        break;");
                    casesWriter.AppendLine();
                }
            }

            if (casesWriter.Length == 0)
            {
                return;
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_u8_wr");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Sets the current value of the signal for signals of the size 2 - 8 bits to v.");
            writer.AppendLine("*  If an invalid signal handle is passed into the function, no action is done.");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  sss - signal handle of the signal to write.");
            writer.AppendLine("*  v   - value of the signal to be set.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  None");
            writer.AppendLine("*");
            writer.AppendLine("* Reentrant:");
            writer.AppendLine("*  No");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("void l_u8_wr(l_signal_handle sss, l_u8 v)");
            writer.AppendLine("{");
            writer.AppendLine("    switch(sss)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");
            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }

        /// <summary>
        /// Write API for published 16-bit signals. Every function enters a critical section, since
        /// each layout writes at least two buffer bytes that must change together. Each U16 frame
        /// copy of the group is written with the statements for its layout.
        /// </summary>
        private void Generate_l_u16_wr_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (GetSignalFrameType(signal) == CySignalFrameType.U16_WR)
                {
                    funcWriter.AppendLine("/*******************************************************************************");
                    funcWriter.AppendFormat("* Function Name: l_u16_wr_{0}", signal.m_signalName).AppendLine();
                    funcWriter.AppendLine("********************************************************************************");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Summary:");
                    funcWriter.AppendLine("*  Writes the value v to the signal.");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Parameters:");
                    funcWriter.AppendLine("*  v   - value of the signal to be set.");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Return:");
                    funcWriter.AppendLine("*  None");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Reentrant:");
                    funcWriter.AppendLine("*  No");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("*******************************************************************************/");
                    funcWriter.AppendFormat("void l_u16_wr_{0}(l_u16 v)", signal.m_signalName).AppendLine();
                    funcWriter.AppendLine("{");
                    funcWriter.AppendLine("    uint8 interruptState;");
                    funcWriter.AppendLine("");
                    funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                    funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                    funcWriter.AppendLine("");

                    for (int sameSignalInd = 0; sameSignalInd < uniqueSignalEntry.Value.Count; ++sameSignalInd)
                    {
                        signal = uniqueSignalEntry.Value[sameSignalInd];
                        if (GetSignalFrameType(signal) == CySignalFrameType.U16_WR)
                        {
                            CyFrameInfo frame = FindFrame(signal.m_frameID);
                            string longName = GetSignalLongApiName(signal, frame);

                            switch (GetSignalType(signal))
                            {
                                case CySignalType.U16_1:
                                    // U16_1 stores the low byte at the offset and the high byte at
                                    // offset + 1.
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET     ] = LO8(v);", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u] = HI8(v);", m_instName, frame.m_name, longName).AppendLine();
                                    break;
                                case CySignalType.U16_2:
                                    // The low byte is stored whole; only the masked lower bits of
                                    // the next byte change. For length 12, MASK_0 = 0x0F, so
                                    // HI8(v) & 0x0F fills bits 0 to 3 of offset + 1.
                                    funcWriter.AppendLine("    /* Write LSB */");
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET     ] = LO8(v);", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendLine("");
                                    if (!signalMasks0.ContainsKey(longName))
                                    {
                                        funcWriter.AppendLine("    /* Clear bits to be set */");
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u ] &=", m_instName, frame.m_name, longName).AppendLine();
                                        funcWriter.AppendFormat("       ((l_u8) ~{0}_SIG_MASK_0);", longName).AppendLine();
                                    }
                                    funcWriter.AppendLine("");
                                    funcWriter.AppendLine("    /* OR masked value */");
                                    if (signalMasksFF.ContainsKey(longName))
                                    {
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u ] |= HI8(v);", m_instName, frame.m_name, longName).AppendLine();
                                    }
                                    else
                                    {
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u ] |=", m_instName, frame.m_name, longName).AppendLine();
                                        funcWriter.AppendFormat("        (HI8(v) & {0}_SIG_MASK_0);", longName).AppendLine();
                                    }
                                    break;
                                case CySignalType.U16_3:
                                    // For offset 3 and length 12, offset + 1 receives LO8(v >> 5),
                                    // which is bits 5 to 12 of v. The first byte is cleared with
                                    // ~0xF8 and then receives HI8(v << 11), which places bits 0 to
                                    // 4 of v in bits 3 to 7.
                                    funcWriter.AppendLine("    /* Write LSB */");
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u] =", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("        LO8((l_u16) (v >> (8u - {0}_SIG_BIT_OFFSET)));", longName).AppendLine();
                                    funcWriter.AppendLine("");
                                    if (!signalMasks0.ContainsKey(longName))
                                    {
                                        funcWriter.AppendLine("    /* Clear MSB with mask */");
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] &=", m_instName, frame.m_name, longName).AppendLine();
                                        funcWriter.AppendFormat("        ((l_u8) ~{0}_SIG_MASK_0);", longName).AppendLine();
                                        funcWriter.AppendLine("");
                                    }
                                    funcWriter.AppendLine("    /* Write new MSB value */");
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] |=", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("        HI8((l_u16) (v << (8u + {0}_SIG_BIT_OFFSET)));", longName).AppendLine();
                                    break;
                                case CySignalType.U16_4:
                                    // Three bytes are written. For offset 6 and length 12, MASK_0
                                    // = 0xC0 and MASK_1 = 0xFF >> 6 = 0x03. Bits 0 and 1 of v go
                                    // to bits 6 and 7 of the first byte, bits 2 to 9 replace the
                                    // middle byte, and HI8(HI8(v) << 6) puts bits 10 and 11 into
                                    // bits 0 and 1 of the third byte.
                                    if (!signalMasks0.ContainsKey(longName))
                                    {
                                        funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] &= ((l_u8) ~{2}_SIG_MASK_0);", m_instName, frame.m_name, longName).AppendLine();
                                    }
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET] |= LO8((l_u16) (v << {2}_SIG_BIT_OFFSET));", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendLine("");
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 1u] = HI8((l_u16) (v << {2}_SIG_BIT_OFFSET));", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendLine("");
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 2u] &= ((l_u8) ~{2}_SIG_MASK_1);", m_instName, frame.m_name, longName).AppendLine();
                                    funcWriter.AppendFormat("    {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + 2u] |= HI8((l_u16) (((l_u16) (HI8(v))) << {2}_SIG_BIT_OFFSET));", m_instName, frame.m_name, longName).AppendLine();
                                    break;
                                default:
                                    break;
                            }
                        }
                    }

                    // signal now holds the group's last entry, so that entry's frame decides
                    // whether an event-triggered flag is raised.
                    CyFrameInfo etFrame = HasAssociationFrames(signal.m_frameID);
                    bool hasETFrame = etFrame != null;
                    if (hasETFrame)
                    {
                        funcWriter.AppendLine("    /* Set appropriate Event-Triggered frames flags */");
                        funcWriter.AppendFormat("    {0}_etFrameFlags[{0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}] |=\n",
                            m_instName, etFrame.m_name, m_frameNameVsETFlagBitPos[etFrame.m_name] / 8);
                        funcWriter.AppendFormat("    {0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_MASK_{2};\n",
                            m_instName, etFrame.m_name, m_frameNameVsETFlagBitPos[etFrame.m_name] / 8);
                    }

                    funcWriter.AppendLine("");
                    funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                    funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                    funcWriter.AppendLine("}");
                    funcWriter.AppendLine("");
                    funcWriter.AppendLine("");

                    casesWriter.AppendFormat("        case {0}_SIGNAL_HANDLE:", signal.m_signalName).AppendLine();
                    casesWriter.AppendFormat("            l_u16_wr_{0}(v);", signal.m_signalName).AppendLine();
                    casesWriter.AppendLine("        break;");
                    casesWriter.AppendLine();
                }
            }

            if (casesWriter.Length == 0)
            {
                return;
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_u16_wr");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Writes the value v to the signal. If an invalid signal handle is passed");
            writer.AppendLine("*  into the function, no action is done.");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  sss - signal handle of the signal to write.");
            writer.AppendLine("*  v   - value of the signal to be set.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  None");
            writer.AppendLine("*");
            writer.AppendLine("* Reentrant:");
            writer.AppendLine("*  No");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("void l_u16_wr(l_signal_handle sss, l_u16 v)");
            writer.AppendLine("{");
            writer.AppendLine("    switch(sss)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");
            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }

        /// <summary>
        /// Byte-array write API. The generated loop copies pData[i] into every published frame copy
        /// of the signal, at byte offset + start + i, inside a critical section. One dispatcher
        /// case is emitted per name group.
        /// </summary>
        private void Generate_l_bytes_wr_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (GetSignalFrameType(signal) == CySignalFrameType.BYTE_ARRAY_WR)
                {
                    funcWriter.AppendLine("/*******************************************************************************");
                    funcWriter.AppendFormat("* Function Name: l_bytes_wr_{0}", signal.m_signalName).AppendLine();
                    funcWriter.AppendLine("********************************************************************************");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Summary:");
                    funcWriter.AppendLine("*  Writes the current value of the selected bytes to the signal specified by");
                    funcWriter.AppendLine("*  the name \"sss\". The sum of \"start\" and \"count\" must never be greater than");
                    funcWriter.AppendLine("*  the length of the byte array, although the device driver may choose not to");
                    funcWriter.AppendLine("*  enforce this in runtime. Note that when the sum of \"start\" and \"count\" is");
                    funcWriter.AppendLine("*  greater than the length of the signal byte array then an accidental memory");
                    funcWriter.AppendLine("*  area is to be affected.");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("*  If an invalid signal handle is passed into the function, no action is done.");
                    funcWriter.AppendLine("*  Assume that a byte array signal is 8 bytes long, numbered 0 to 7. Writing");
                    funcWriter.AppendLine("*  byte 3 and 4 of this array requires \"start\" to be 3 (skipping byte 0, 1 and");
                    funcWriter.AppendLine("*  2) and \"count\" to be 2. In this case byte 3 of the byte array signal is");
                    funcWriter.AppendLine("*  written from user_selected_array[0] and byte 4 is written from");
                    funcWriter.AppendLine("*  user_selected_array[1].");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Parameters:");
                    funcWriter.AppendLine("*  start - first byte to write to.");
                    funcWriter.AppendLine("*  count - number of bytes to write.");
                    funcWriter.AppendLine("*  data  - pointer to array, in which the data to transmit to LIN master is");
                    funcWriter.AppendLine("*          located.");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Return:");
                    funcWriter.AppendLine("*  None");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("* Reentrant:");
                    funcWriter.AppendLine("*  No");
                    funcWriter.AppendLine("*");
                    funcWriter.AppendLine("*******************************************************************************/");
                    funcWriter.AppendFormat("void l_bytes_wr_{0}(l_u8 start, l_u8 count, const l_u8* const pData)", signal.m_signalName).AppendLine();
                    funcWriter.AppendLine("{");
                    funcWriter.AppendLine("    l_u8 i;");
                    funcWriter.AppendLine("    uint8 interruptState;");
                    funcWriter.AppendLine("");
                    funcWriter.AppendLine("    /* Save current global interrupt enable and disable it */");
                    funcWriter.AppendLine("    interruptState = CyEnterCriticalSection();");
                    funcWriter.AppendLine("");
                    funcWriter.AppendLine("    for(i = 0u; i < count; i++)");
                    funcWriter.AppendLine("    {");

                    for (int sameSignalInd = 0; sameSignalInd < uniqueSignalEntry.Value.Count; ++sameSignalInd)
                    {
                        signal = uniqueSignalEntry.Value[sameSignalInd];
                        if (GetSignalFrameType(signal) == CySignalFrameType.BYTE_ARRAY_WR)
                        {
                            CyFrameInfo frame = FindFrame(signal.m_frameID);
                            string longName = GetSignalLongApiName(signal, frame);
                            // One assignment per frame copy inside the same loop, so all copies
                            // receive identical bytes.
                            funcWriter.AppendFormat("        {0}_Buffer_{1}[{2}_SIG_BYTE_OFFSET + start + i] = pData[i];", m_instName, frame.m_name, longName).AppendLine();
                        }
                    }

                    CyFrameInfo etFrame = HasAssociationFrames(signal.m_frameID);
                    bool hasETFrame = etFrame != null;
                    if (hasETFrame)
                    {
                        funcWriter.AppendLine("    /* Set appropriate Event-Triggered frames flags */");
                        funcWriter.AppendFormat("    {0}_etFrameFlags[{0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}] |= \n",
                            m_instName, etFrame.m_name, m_frameNameVsETFlagBitPos[etFrame.m_name] / 8);
                        funcWriter.AppendFormat("    {0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_MASK_{2};\n",
                            m_instName, etFrame.m_name, m_frameNameVsETFlagBitPos[etFrame.m_name] / 8);
                    }

                    funcWriter.AppendLine("    }");
                    funcWriter.AppendLine("");
                    funcWriter.AppendLine("    /* Restore global interrupt enable state */");
                    funcWriter.AppendLine("    CyExitCriticalSection(interruptState);");
                    funcWriter.AppendLine("}");
                    funcWriter.AppendLine();

                    casesWriter.AppendFormat("        case {0}_SIGNAL_HANDLE:", signal.m_signalName).AppendLine();
                    casesWriter.AppendFormat("            l_bytes_wr_{0}(start, count, pData);", signal.m_signalName).AppendLine();
                    casesWriter.AppendLine("            break;");
                    casesWriter.AppendLine();
                }
            }

            if (casesWriter.Length == 0)
            {
                return;
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_bytes_wr");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Writes the current value of the selected bytes to the signal specified by");
            writer.AppendLine("*  the name \"sss\". The sum of \"start\" and \"count\" must never be greater than");
            writer.AppendLine("*  the length of the byte array, although the device driver may choose not to");
            writer.AppendLine("*  enforce this in runtime. Note that when the sum of \"start\" and \"count\" is");
            writer.AppendLine("*  greater than the length of the signal byte array then an accidental memory");
            writer.AppendLine("*  area is to be affected.");
            writer.AppendLine("*");
            writer.AppendLine("*  If an invalid signal handle is passed into the function, no action is done.");
            writer.AppendLine("*  Assume that a byte array signal is 8 bytes long, numbered 0 to 7. Writing");
            writer.AppendLine("*  byte 3 and 4 of this array requires \"start\" to be 3 (skipping byte 0, 1 and");
            writer.AppendLine("*  2) and \"count\" to be 2. In this case byte 3 of the byte array signal is");
            writer.AppendLine("*  written from user_selected_array[0] and byte 4 is written from");
            writer.AppendLine("*  user_selected_array[1].");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  sss   - signal handle of the signal to write.");
            writer.AppendLine("*  start - first byte to write to.");
            writer.AppendLine("*  count - number of bytes to write.");
            writer.AppendLine("*  data  - pointer to array, in which the data to transmit to LIN master is");
            writer.AppendLine("*          located.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  None");
            writer.AppendLine("*");
            writer.AppendLine("* Reentrant:");
            writer.AppendLine("*  No");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("void l_bytes_wr(l_signal_handle sss, l_u8 start, l_u8 count, const l_u8* const pData)");
            writer.AppendLine("{");
            writer.AppendLine("    switch(sss)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            writer.AppendLine("            break;");
            writer.AppendLine("    }");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");
            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }
        #endregion //Signal write functions

        #region Flag functions
        /// <summary>
        /// Emits one test function per m_flagBitPos entry and a dispatcher over the flag handles,
        /// plus MRF and SRF tests when the transport layer is used. Each test ANDs the status byte
        /// at pos/8 with mask 1 &lt;&lt; (pos % 8), using the FRAME_FLAG defines from
        /// GenerateRdWrNotifDefines. Unlike the signal generators, it writes the dispatcher even
        /// when no entries exist.
        /// </summary>
        private void Generate_l_flg_tst_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, int> flagEntry in m_flagBitPos)
            {
                funcWriter.AppendLine("/*******************************************************************************");
                funcWriter.AppendFormat("* Function Name: l_flg_tst_{0}", flagEntry.Key).AppendLine();
                funcWriter.AppendLine("********************************************************************************");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("* Summary:");
                funcWriter.AppendLine("*  Returns a C boolean indicating the current state of the flag specified by");
                funcWriter.AppendLine("*  the name fff, i.e. returns zero if the flag is cleared, non-zero otherwise.");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("* Parameters:");
                funcWriter.AppendLine("*  None");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("* Return:");
                funcWriter.AppendLine("*  Returns a C boolean indicating the current state of the flag specified by");
                funcWriter.AppendLine("*  the name fff:");
                funcWriter.AppendLine("*  False - if the flag is cleared;");
                funcWriter.AppendLine("*  True - if the flag is not cleared.");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("*******************************************************************************/");
                funcWriter.AppendFormat("l_bool l_flg_tst_{0}(void)`=ReentrantKeil(\"l_flg_tst_{0}\")`", flagEntry.Key).AppendLine();
                funcWriter.AppendLine("{");
                funcWriter.AppendFormat("    l_bool result = {0}_FALSE;", m_instName).AppendLine();
                funcWriter.AppendLine("");
                funcWriter.AppendFormat("    if(0u != ({0}_statusFlagArray[{0}_{1}_FRAME_FLAG_BYTE_OFFSET_0] &", m_instName, flagEntry.Key).AppendLine();
                funcWriter.AppendFormat("    {0}_{1}_FRAME_FLAG_MASK_0))", m_instName, flagEntry.Key).AppendLine();
                funcWriter.AppendLine("    {");
                funcWriter.AppendFormat("        result = {0}_TRUE;", m_instName).AppendLine();
                funcWriter.AppendLine("    }");
                funcWriter.AppendLine("");
                funcWriter.AppendLine("    return(result);");
                funcWriter.AppendLine("}");
                funcWriter.AppendLine();

                // A handle value equals its flag's bit position, as emitted by
                // GenerateFlagHandles, so each case reaches exactly one bit.
                casesWriter.AppendFormat("        case {0}_FLAG_HANDLE:", flagEntry.Key).AppendLine();
                casesWriter.AppendFormat("            returnValue = l_flg_tst_{0}();", flagEntry.Key).AppendLine();
                casesWriter.AppendLine("        break;");
                casesWriter.AppendLine();
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_flg_tst");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Returns a C boolean indicating the current state of the flag specified by");
            writer.AppendLine("*  the name fff, i.e. returns zero if the flag is cleared, non-zero otherwise.");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  fff - is the name of the flag handle.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  Returns a C boolean indicating the current state of the flag specified by");
            writer.AppendLine("*  the name fff:");
            writer.AppendLine("*  False - if the flag is cleared;");
            writer.AppendLine("*  True - if the flag is not cleared.");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("l_bool l_flg_tst(l_flag_handle fff)`=ReentrantKeil(\"l_flg_tst\")`");
            writer.AppendLine("{");
            writer.AppendLine("    l_bool returnValue;");
            writer.AppendLine("");
            writer.AppendLine("    switch(fff)");
            writer.AppendLine("    {");
            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                writer.AppendLine("        case MRF_FLAG_HANDLE:");
                writer.AppendLine("            returnValue = l_flg_tst_MRF();");
                writer.AppendLine("        break;");
                writer.AppendLine("");
                writer.AppendLine("        case SRF_FLAG_HANDLE:");
                writer.AppendLine("            returnValue = l_flg_tst_SRF();");
                writer.AppendLine("        break;");
                writer.AppendLine("");
            }
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            // An unknown flag handle tests as TRUE.
            writer.AppendLine("            returnValue = " + m_instName + "_TRUE;");
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("");
            writer.AppendLine("    return(returnValue);");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");

            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                writer.AppendLine("/*******************************************************************************");
                writer.AppendLine("* Function Name: l_flg_tst_MRF");
                writer.AppendLine("********************************************************************************");
                writer.AppendLine("*");
                writer.AppendLine("* Summary:");
                writer.AppendLine("*  Returns a C boolean indicating the current state of the Master Request Frame");
                writer.AppendLine("*  (MRF), i.e. returns zero if the flag is cleared, non-zero otherwise.");
                writer.AppendLine("*");
                writer.AppendLine("* Parameters:");
                writer.AppendLine("*  None");
                writer.AppendLine("*");
                writer.AppendLine("* Return:");
                writer.AppendLine("*  Returns a C boolean indicating the current state of the Master Request Frame");
                writer.AppendLine("*  (MRF):");
                writer.AppendLine("*  False - if the flag is cleared;");
                writer.AppendLine("*  True - if the flag is not cleared.");
                writer.AppendLine("*");
                writer.AppendLine("*******************************************************************************/");
                writer.AppendLine("l_bool l_flg_tst_MRF(void)`=ReentrantKeil(\"l_flg_tst_MRF\")`");
                writer.AppendLine("{");
                writer.AppendLine("    l_bool result;");
                writer.AppendLine("");
                // MRF is bit 0 and SRF is bit 1 of byte 0. This matches their defines and the
                // start position of 2 in FillFlagBitPosDict.
                writer.AppendFormat("    if(0u != ({0}_statusFlagArray[{0}_MRF_FRAME_FLAG_BYTE_OFFSET_0] &", m_instName).AppendLine();
                writer.AppendFormat("    {0}_MRF_FRAME_FLAG_MASK_0))", m_instName).AppendLine();
                writer.AppendLine("    {");
                writer.AppendFormat("        result = {0}_TRUE;", m_instName).AppendLine();
                writer.AppendLine("    }");
                writer.AppendLine("    else");
                writer.AppendLine("    {");
                writer.AppendFormat("        result = {0}_FALSE;", m_instName).AppendLine();
                writer.AppendLine("    }");
                writer.AppendLine("    return(result);");
                writer.AppendLine("}");
                writer.AppendLine("");
                writer.AppendLine("");
                writer.AppendLine("/*******************************************************************************");
                writer.AppendLine("* Function Name: l_flg_tst_SRF");
                writer.AppendLine("********************************************************************************");
                writer.AppendLine("*");
                writer.AppendLine("* Summary:");
                writer.AppendLine("*  Returns a C boolean indicating the current state of the Slave Response Frame");
                writer.AppendLine("*  (SRF), i.e. returns zero if the flag is cleared, non-zero otherwise.");
                writer.AppendLine("*");
                writer.AppendLine("* Parameters:");
                writer.AppendLine("*  None");
                writer.AppendLine("*");
                writer.AppendLine("* Return:");
                writer.AppendLine("*  Returns a C boolean indicating the current state of the Slave Response Frame");
                writer.AppendLine("*  (SRF):");
                writer.AppendLine("*  False - if the flag is cleared;");
                writer.AppendLine("*  True - if the flag is not cleared.");
                writer.AppendLine("*");
                writer.AppendLine("*******************************************************************************/");
                writer.AppendLine("l_bool l_flg_tst_SRF(void)`=ReentrantKeil(\"l_flg_tst_SRF\")`");
                writer.AppendLine("{");
                writer.AppendLine("    l_bool result;");
                writer.AppendLine("");
                writer.AppendFormat("    if(0u != ({0}_statusFlagArray[{0}_SRF_FRAME_FLAG_BYTE_OFFSET_0] &", m_instName).AppendLine();
                writer.AppendFormat("    {0}_SRF_FRAME_FLAG_MASK_0))", m_instName).AppendLine();
                writer.AppendLine("    {");
                writer.AppendFormat("        result = {0}_TRUE;", m_instName).AppendLine();
                writer.AppendLine("    }");
                writer.AppendLine("    else");
                writer.AppendLine("    {");
                writer.AppendFormat("        result = {0}_FALSE;", m_instName).AppendLine();
                writer.AppendLine("    }");
                writer.AppendLine("    return(result);");
                writer.AppendLine("}");
                writer.AppendLine("");
            }

            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }

        /// <summary>
        /// Clear counterpart of the flag tests. Each per-flag function ANDs its status byte with
        /// the complement of its mask; position 10, for example, clears bit 2 of byte 1. The
        /// dispatcher and the MRF and SRF handling follow the same layout as the test block.
        /// </summary>
        private void Generate_l_flg_clr_func(StringBuilder writer)
        {
            StringBuilder funcWriter = new StringBuilder();
            StringBuilder casesWriter = new StringBuilder();

            foreach (KeyValuePair<string, int> flagEntry in m_flagBitPos)
            {
                funcWriter.AppendLine("/*******************************************************************************");
                funcWriter.AppendFormat("* Function Name: l_flg_clr_{0}", flagEntry.Key).AppendLine();
                funcWriter.AppendLine("********************************************************************************");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("* Summary:");
                funcWriter.AppendLine("*  Sets the current value of the flag specified by the name fff to zero.");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("* Parameters:");
                funcWriter.AppendLine("*  None");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("* Return:");
                funcWriter.AppendLine("*  None");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("* Reentrant:");
                funcWriter.AppendLine("*  No");
                funcWriter.AppendLine("*");
                funcWriter.AppendLine("*******************************************************************************/");
                funcWriter.AppendFormat("void l_flg_clr_{0}(void)", flagEntry.Key).AppendLine();
                funcWriter.AppendLine("{");
                funcWriter.AppendFormat("    {0}_statusFlagArray[{0}_{1}_FRAME_FLAG_BYTE_OFFSET_0] &=", m_instName, flagEntry.Key).AppendLine();
                funcWriter.AppendFormat("       ((l_u8) ~{0}_{1}_FRAME_FLAG_MASK_0);", m_instName, flagEntry.Key).AppendLine();
                funcWriter.AppendLine("}");
                funcWriter.AppendLine();

                casesWriter.AppendFormat("        case {0}_FLAG_HANDLE:", flagEntry.Key).AppendLine();
                casesWriter.AppendFormat("            l_flg_clr_{0}();", flagEntry.Key).AppendLine();
                casesWriter.AppendLine("        break;");
                casesWriter.AppendLine();
            }

            writer.AppendLine("/*******************************************************************************");
            writer.AppendLine("* Function Name: l_flg_clr");
            writer.AppendLine("********************************************************************************");
            writer.AppendLine("*");
            writer.AppendLine("* Summary:");
            writer.AppendLine("*  Sets the current value of the flag specified by the name fff to zero.");
            writer.AppendLine("*");
            writer.AppendLine("* Parameters:");
            writer.AppendLine("*  fff - is the name of the flag handle.");
            writer.AppendLine("*");
            writer.AppendLine("* Return:");
            writer.AppendLine("*  None");
            writer.AppendLine("*");
            writer.AppendLine("* Reentrant:");
            writer.AppendLine("*  No");
            writer.AppendLine("*");
            writer.AppendLine("*******************************************************************************/");
            writer.AppendLine("void l_flg_clr(l_flag_handle fff)");
            writer.AppendLine("{");
            writer.AppendLine("    switch(fff)");
            writer.AppendLine("    {");
            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                writer.AppendLine("        case MRF_FLAG_HANDLE:");
                writer.AppendLine("            l_flg_clr_MRF();");
                writer.AppendLine("        break;");
                writer.AppendLine("");
                writer.AppendLine("        case SRF_FLAG_HANDLE:");
                writer.AppendLine("            l_flg_clr_SRF();");
                writer.AppendLine("        break;");
                writer.AppendLine("");
            }
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            writer.AppendLine("        break;");
            writer.AppendLine("    }");
            writer.AppendLine("}");
            writer.AppendLine("");
            writer.AppendLine("");

            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                writer.AppendLine("/*******************************************************************************");
                writer.AppendLine("* Function Name: l_flg_clr_MRF");
                writer.AppendLine("********************************************************************************");
                writer.AppendLine("*");
                writer.AppendLine("* Summary:");
                writer.AppendLine("*  Sets the current value of the Master Request Frame (MRF) flag.");
                writer.AppendLine("*");
                writer.AppendLine("* Parameters:");
                writer.AppendLine("*  None");
                writer.AppendLine("*");
                writer.AppendLine("* Return:");
                writer.AppendLine("*  None");
                writer.AppendLine("*");
                writer.AppendLine("* Reentrant:");
                writer.AppendLine("*  No");
                writer.AppendLine("*");
                writer.AppendLine("*******************************************************************************/");
                writer.AppendLine("void l_flg_clr_MRF(void)");
                writer.AppendLine("{");
                writer.AppendFormat("    {0}_statusFlagArray[{0}_MRF_FRAME_FLAG_BYTE_OFFSET_0] &=", m_instName).AppendLine();
                writer.AppendFormat("        ((l_u8) ~{0}_MRF_FRAME_FLAG_MASK_0);", m_instName).AppendLine();
                writer.AppendLine("}");
                writer.AppendLine("");
                writer.AppendLine("");
                writer.AppendLine("/*******************************************************************************");
                writer.AppendLine("* Function Name: l_flg_clr_SRF");
                writer.AppendLine("********************************************************************************");
                writer.AppendLine("*");
                writer.AppendLine("* Summary:");
                writer.AppendLine("*  Sets the current value of the Slave Response Frame (SRF) flag.");
                writer.AppendLine("*");
                writer.AppendLine("* Parameters:");
                writer.AppendLine("*  None");
                writer.AppendLine("*");
                writer.AppendLine("* Return:");
                writer.AppendLine("*  None");
                writer.AppendLine("*");
                writer.AppendLine("* Reentrant:");
                writer.AppendLine("*  No");
                writer.AppendLine("*");
                writer.AppendLine("*******************************************************************************/");
                writer.AppendLine("void l_flg_clr_SRF(void)");
                writer.AppendLine("{");
                writer.AppendFormat("    {0}_statusFlagArray[{0}_SRF_FRAME_FLAG_BYTE_OFFSET_0] &=", m_instName).AppendLine();
                writer.AppendFormat("    ((l_u8) ~{0}_SRF_FRAME_FLAG_MASK_0);", m_instName).AppendLine();
                writer.AppendLine("}");
                writer.AppendLine("");
            }

            writer.AppendLine(funcWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("");
        }
        #endregion //Flag functions

        #region Tables and definitions
        /// <summary>
        /// Slave configuration initialiser. The transport-layer initial NAD macro comes first when
        /// enabled, followed by the PID table from m_pids in frame order.
        /// </summary>
        private void GenerateSlaveConfig(StringBuilder writer)
        {
            writer.AppendLine("static " + m_instName + "_SLAVE_CONFIG const CYCODE " + m_instName + "_LinSlaveConfig = {");
            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                writer.AppendLine("    " + m_instName + "_TL_INITIAL_NAD,");
                writer.AppendLine("");
            }
            writer.AppendLine("    /* Frame PID Table */");
            writer.AppendLine("    " + GenerateArray(m_pids));
            writer.AppendLine("};");
        }

        /// <summary>
        /// Written only with LIN 2.0 compatibility; otherwise the key gets an empty string. The
        /// table is first appended as one long line. Replace then swaps the builder's whole content
        /// for the version wrapped by StringLineBreak.
        /// </summary>
        private void GenerateMessageID(StringBuilder writer)
        {
            if (m_parameters.m_linProperties.m_propertiesGeneral.m_lin20Compatibility)
            {
                writer.AppendLine("/* Message ID Table */");
                CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;
                UInt16[] messageIds = new UInt16[allFrames.Length];
                for (int i = 0; i < allFrames.Length; ++i)
                {
                    messageIds[i] = (byte)allFrames[i].m_messageID;
                }
                writer.AppendFormat("static l_u16 const CYCODE messageIdTable[{0}] = {1};", allFrames.Length, GenerateArray(messageIds));
                writer.Replace(writer.ToString(), StringLineBreak(writer.ToString()).ToString());
            }
        }

        /// <summary>
        /// One entry per frame, in frame order. The table index therefore equals the frame index
        /// that the case labels in SetAssociatedFlags and in the event-triggered flag functions
        /// use.
        /// </summary>
        private void GeneratePidInfoTable(StringBuilder writer)
        {
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;
            writer.AppendFormat("static {0}_PID_INFO_TABLE const CYCODE {0}_pidInfoTable[{0}_NUM_FRAMES] =", m_instName).AppendLine();
            writer.AppendLine("{");
            for (int i = 0; i < allFrames.Length; ++i)
            {
                CyFrameInfo frame = allFrames[i];
                string direction = string.Format("{0}_FRAME_DIR_{1}", m_instName,
                    frame.m_direction == CyFrameDirection.PUBLISH ? "PUBLISH" : "SUBSCRIBE");
                string dataSize = string.Format("{0}_FRAME_DATA_SIZE_{1}", m_instName, frame.m_length);
                // Any frame type other than unconditional is tagged EVENT.
                string frameType = string.Format("{0}_FRAME_TYPE_{1}", m_instName,
                    frame.m_type == CyFrameType.UNCONDITIONAL ? "UNCOND" : "EVENT");
                // Event-triggered frames get no buffer of their own, because
                // GenerateFrameBuffersDefault skips them. They point at the buffer of their
                // associated frame instead.
                string bufferFrameName = frame.m_type == CyFrameType.EVENT_TRIGGERED ? frame.m_association : frame.m_name;

                writer.AppendFormat("    {{({0} | {1} | {2}),", direction, dataSize, frameType).AppendLine();
                writer.AppendFormat("     {0}_Buffer_{1}}}", m_instName, bufferFrameName);
                // A comma follows every entry except the last.
                if (i < allFrames.Length - 1)
                {
                    writer.AppendLine(", ");
                }
                writer.AppendLine();
            }
            writer.AppendLine("};");
        }

        /// <summary>
        /// Declares one volatile buffer for each frame that is not event-triggered, initialised
        /// with the signals' default values. Bits covered by no signal start as 1, so an empty
        /// 2-byte frame gets {0xFFu, 0xFFu}. Signals are matched to the frame by default id.
        /// </summary>
        private void GenerateFrameBuffersDefault(StringBuilder writer)
        {
            foreach (CyFrameInfo frame in m_parameters.m_linProperties.m_propertiesFrames.Frames)
            {
                BitArray frameBits = new BitArray(frame.m_length * 8, true);
                CySignalInfo[] allSignals = m_parameters.m_linProperties.m_propertiesSignals.Signals;
                if (frame.m_type != CyFrameType.EVENT_TRIGGERED)
                {
                    for (int sigInd = 0; sigInd < allSignals.Length; ++sigInd)
                    {
                        CySignalInfo signal = allSignals[sigInd];
                        if (signal.m_frameID == frame.m_defaultID)
                        {
                            BitArray signalBits;
                            if (signal.m_type == LIN_v5_0.CySignalType.BYTE_ARRAY)
                            {
                                byte[] defaultBytes = new byte[signal.m_length];
                                for (int byteInd = 0; byteInd < signal.m_length; ++byteInd)
                                {
                                    // Each default element is narrowed to one byte before being
                                    // packed.
                                    defaultBytes[byteInd] = (byte)signal.m_defaultValue[byteInd];
                                }
                                signalBits = new BitArray(defaultBytes);
                            }
                            else
                            {
                                signalBits = new BitArray(signal.m_defaultValue);
                            }

                            // Scalars copy m_length bits and byte arrays m_length × 8 bits, low
                            // bit first, from the signal's start bit on. For example, a 4-bit
                            // signal at start 10 with default bits 1, 0, 1, 0 turns byte 1 from
                            // 0xFF into 0xD7.
                            int bitsCount = signal.m_type == LIN_v5_0.CySignalType.SCALAR ? signal.m_length : signal.m_length * 8;
                            for (int bitInd = 0; bitInd < bitsCount; ++bitInd)
                            {
                                frameBits[bitInd + signal.m_startingIndex] = signalBits[bitInd];
                            }
                        }
                    }
                    byte[] frameBytes = ConvertBitArrayToByteArray(frameBits);
                    writer.AppendFormat("static volatile l_u8  {0}_Buffer_{1}[{2}] = {3};",
                        m_instName, frame.m_name, frame.m_length + "u", GenerateArray(frameBytes)).AppendLine();
                }
            }
        }

        /// <summary>
        /// Generates _SetAssociatedFlags, a switch on frame index. Each case ORs in the non-zero
        /// bytes of that frame's m_frameFlagMasks row. For an unconditional frame with an
        /// event-triggered partner, the case also clears that partner's etFrameFlags bit.
        /// </summary>
        private void GenerateSetAssociatedFlags(StringBuilder writer)
        {
            StringBuilder casesWriter = new StringBuilder();
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;

            for (int i = 0; i < allFrames.Length; ++i)
            {
                casesWriter.AppendFormat("        case {0}u:", i).AppendLine();
                casesWriter.AppendFormat("            /* Mark frame \"{0}\" (Type:{1},Associated With:{2}) and associated signals processed. */ ",
                    allFrames[i].m_name, CyEnums.GetDescription(allFrames[i].m_type), allFrames[i].m_association).AppendLine();
                for (int maskByteInd = 0; maskByteInd < m_frameFlagMasks.GetLength(1); ++maskByteInd)
                {
                    // Zero bytes are skipped. GenerateFrameFlagMasks applies the same test, so
                    // every macro referenced here is defined.
                    if (m_frameFlagMasks[i, maskByteInd] > 0)
                    {
                        casesWriter.AppendFormat("            {0}_statusFlagArray[{0}_ISR_AUX_SET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}] |=", m_instName, allFrames[i].m_name, maskByteInd).AppendLine();
                        casesWriter.AppendFormat("                {0}_ISR_AUX_SET_FLAGS_{1}_FLAG_MASK_{2};", m_instName, allFrames[i].m_name, maskByteInd).AppendLine();
                    }
                }
                // The byte suffix etFlagBitPos / 8 matches the ISR_AUX_CLEAR_ET_FLAGS defines
                // emitted for this frame.
                if (allFrames[i].m_type == CyFrameType.UNCONDITIONAL && m_frameNameUncondvsFrameNameET.ContainsKey(allFrames[i].m_name))
                {
                    int etFlagBitPos = m_frameNameVsETFlagBitPos[m_frameNameUncondvsFrameNameET[allFrames[i].m_name]];
                    casesWriter.AppendLine("");
                    casesWriter.AppendFormat("            /* Clear flag of Event-Triggered frame \"{0}\" */", m_frameNameUncondvsFrameNameET[allFrames[i].m_name]).AppendLine();
                    casesWriter.AppendFormat("            {0}_etFrameFlags[{0}_ISR_AUX_CLEAR_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}] &=", m_instName, allFrames[i].m_name, etFlagBitPos / 8).AppendLine();
                    casesWriter.AppendFormat("                ((l_u8) ~{0}_ISR_AUX_CLEAR_ET_FLAGS_{1}_FLAG_MASK_{2});", m_instName, allFrames[i].m_name, etFlagBitPos / 8).AppendLine();
                }
                casesWriter.AppendLine("        break;");
                casesWriter.AppendLine("");
            }

            writer.AppendLine("static void " + m_instName + "_SetAssociatedFlags(l_u8 pIndex)");
            writer.AppendLine("{");
            writer.AppendLine("    switch(pIndex)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("");
            writer.AppendLine("        default:");
            writer.AppendLine("        break;    ");
            writer.AppendLine("    }");
            writer.AppendLine("}");
        }

        /// <summary>
        /// One case per event-triggered frame index, returning whether its etFrameFlags bit is set.
        /// Any other index, including an unconditional frame, returns FALSE.
        /// </summary>
        private void GenerateGetEtFlagValue(StringBuilder writer)
        {
            StringBuilder casesWriter = new StringBuilder();
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;

            for (int i = 0; i < allFrames.Length; ++i)
            {
                if (allFrames[i].m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    int etFlagByteOffset = m_frameNameVsETFlagBitPos[allFrames[i].m_name] / 8;
                    casesWriter.AppendFormat("        case {0}u:", i).AppendLine();
                    casesWriter.AppendFormat("            /* Test frame \"{0}\" flag (Type: EventTriggered, Associated With: {1}) */", allFrames[i].m_name, allFrames[i].m_association).AppendLine();
                    casesWriter.AppendFormat("            returnValue = (0u != ({0}_etFrameFlags[{0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}] &", m_instName, allFrames[i].m_name, etFlagByteOffset).AppendLine();
                    casesWriter.AppendFormat("                {0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_MASK_{2})) ?", m_instName, allFrames[i].m_name, etFlagByteOffset).AppendLine();
                    casesWriter.AppendFormat("                {0}_TRUE : {0}_FALSE;", m_instName).AppendLine();
                    casesWriter.AppendLine("        break;");
                    casesWriter.AppendLine("");
                }
            }

            writer.AppendFormat("static l_bool {0}_GetEtFlagValue(l_u8 pidIndex)", m_instName).AppendLine();
            writer.AppendLine("{");
            writer.AppendLine("    l_bool returnValue;");
            writer.AppendLine("");
            writer.AppendLine("    switch(pidIndex)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            writer.AppendFormat("             returnValue = {0}_FALSE;", m_instName).AppendLine();
            writer.AppendLine("        break;    ");
            writer.AppendLine("    }");
            writer.AppendLine("");
            writer.AppendLine("    return (returnValue);");
            writer.AppendLine("}");
        }

        /// <summary>
        /// The same cases, clearing the bit instead. Other indexes do nothing.
        /// </summary>
        private void GenerateClearEtFlagValue(StringBuilder writer)
        {
            StringBuilder casesWriter = new StringBuilder();
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;

            for (int i = 0; i < allFrames.Length; ++i)
            {
                if (allFrames[i].m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    int etFlagByteOffset = m_frameNameVsETFlagBitPos[allFrames[i].m_name] / 8;
                    casesWriter.AppendFormat("        case {0}u:", i).AppendLine();
                    casesWriter.AppendFormat("            /* Clear frame \"{0}\" flag (Type: EventTriggered, Associated With: {1}) */", allFrames[i].m_name, allFrames[i].m_association).AppendLine();
                    casesWriter.AppendFormat("            {0}_etFrameFlags[{0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}] &=", m_instName, allFrames[i].m_name, etFlagByteOffset).AppendLine();
                    casesWriter.AppendFormat("                ((l_u8) ~{0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_MASK_{2});", m_instName, allFrames[i].m_name, etFlagByteOffset).AppendLine();
                    casesWriter.AppendLine("        break;");
                    casesWriter.AppendLine("");
                }
            }

            writer.AppendLine("static void " + m_instName + "_ClearEtFlagValue(l_u8 pidIndex)");
            writer.AppendLine("{");
            writer.AppendLine("    switch(pidIndex)");
            writer.AppendLine("    {");
            writer.Append(casesWriter.ToString());
            writer.AppendLine("        default:");
            writer.AppendLine("        break;    ");
            writer.AppendLine("    }");
            writer.AppendLine("}");
        }

        /// <summary>
        /// Name of the first group whose first entry carries the response-error attribute, or an
        /// empty string when none does.
        /// </summary>
        private string GetResponseErrorSignalName()
        {
            string responseErrorSignalName = string.Empty;
            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (signal.m_attribute == CySignalAttribute.RESPONSE_ERROR)
                {
                    responseErrorSignalName = signal.m_signalName;
                    break;
                }
            }
            return responseErrorSignalName;
        }

        /// <summary>
        /// Emits per-signal constants (byte offset, bit offset, shifts and masks) named through
        /// GetSignalLongApiName, then byte-offset and mask defines for MRF, SRF and every
        /// m_flagBitPos entry. Subscribed groups get constants for their first entry only;
        /// published groups get constants for every frame copy, matching what the readers and
        /// writers reference. As a side effect it records in signalMasksFF and signalMasks0 which
        /// first masks are 0xFF or 0.
        /// </summary>
        private void GenerateRdWrNotifDefines(StringBuilder writer)
        {
            StringBuilder flagDefinesWriter = new StringBuilder();

            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                flagDefinesWriter.AppendLine("/* l_flg_tst_MRF() and l_flg_clr_MRF() */");
                // MRF and SRF occupy bits 0 and 1 of byte 0, matching the two positions reserved
                // in FillFlagBitPosDict.
                flagDefinesWriter.AppendLine("#define " + m_instName + "_MRF_FRAME_FLAG_BYTE_OFFSET_0           (0x00u)");
                flagDefinesWriter.AppendLine("#define " + m_instName + "_MRF_FRAME_FLAG_MASK_0                  (0x01u)");
                flagDefinesWriter.AppendLine("");
                flagDefinesWriter.AppendLine("/* l_flg_tst_SRF() and l_flg_clr_SRF() */");
                flagDefinesWriter.AppendLine("#define " + m_instName + "_SRF_FRAME_FLAG_BYTE_OFFSET_0           (0x00u)");
                flagDefinesWriter.AppendLine("#define " + m_instName + "_SRF_FRAME_FLAG_MASK_0                  (0x02u)");
                flagDefinesWriter.AppendLine("");
                flagDefinesWriter.AppendLine("");
            }

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (signal.m_frameID < 0)
                {
                    continue;
                }
                CyFrameInfo frame = FindFrame(signal.m_frameID);
                if (frame == null)
                {
                    continue;
                }

                string longName = GetSignalLongApiName(signal, frame);
                byte byteOffset = (byte)(signal.m_startingIndex / 8);
                byte bitOffset = (byte)(signal.m_startingIndex % 8);

                if (frame.m_direction == CyFrameDirection.SUBSCRIBE)
                {
                    // Stays 0 for U8_1, U16_1 and byte arrays, which define no mask, so those
                    // names end up in signalMasks0.
                    byte mask = 0;
                    switch (GetSignalType(signal))
                    {
                        case CySignalType.BOOL:
                            // For example, offset 3 gives mask 0x08.
                            mask = (byte)(1 << bitOffset);
                            writer.AppendFormat("/* Constants for l_bool_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(byteOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_MASK_0         (" + GetHexByteStr(mask) + ")");
                            break;
                        case CySignalType.U8_1:
                            writer.AppendFormat("/* Constants for l_u8_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(byteOffset) + ")");
                            break;
                        case CySignalType.U8_2:
                            mask = (byte)(0xFF >> (8 - signal.m_length));
                            writer.AppendFormat("/* Constants for l_u8_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(byteOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_MASK_0         (" + GetHexByteStr(mask) + ")");
                            break;
                        case CySignalType.U8_3:
                            // The mask has ones outside the field. Offset 2 and length 3 give 0x07
                            // | 0xC0 = 0xC7, and the shift is 8 − 2 − 3 = 3.
                            mask = (byte)((0xFF >> (bitOffset + signal.m_length)) | (0xFF << (8 - bitOffset)));
                            byte bitShift = (byte)(8 - bitOffset - signal.m_length);
                            writer.AppendFormat("/* Constants for l_u8_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(byteOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_BIT_SHIFT      (" + GetHexByteStr(bitShift) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_MASK_0         (" + GetHexByteStr(mask) + ")");
                            break;
                        case CySignalType.U8_4:
                            // For a field that crosses a byte boundary, the read mask covers the
                            // whole length. Length 6 gives 0x3F and length 8 gives 0xFF, which
                            // marks the name for unmasked reads.
                            mask = (byte)(0xFF >> (8 - signal.m_length));
                            writer.AppendFormat("/* Constants for l_u8_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(byteOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_BIT_OFFSET      (" + GetHexByteStr(bitOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_MASK_0          (" + GetHexByteStr(mask) + ") ");
                            break;
                        case CySignalType.U16_1:
                            writer.AppendFormat("/* Constants for l_u16_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(byteOffset) + ")");
                            break;
                        case CySignalType.U16_2:
                            // Mask for the upper byte; length 12 gives 0x0F.
                            mask = (byte)(0xFF >> (16 - signal.m_length));
                            writer.AppendFormat("/* Constants for l_u16_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(byteOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_MASK_0          (" + GetHexByteStr(mask) + ")");
                            break;
                        case CySignalType.U16_3:
                            mask = (byte)(0xFF >> (16 - signal.m_length));
                            writer.AppendFormat("/* Constants for l_u16_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(byteOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_BIT_OFFSET      (" + GetHexByteStr(bitOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_MASK_0          (" + GetHexByteStr(mask) + ")");
                            break;
                        case CySignalType.U16_4:
                            mask = (byte)(0xFF >> (16 - signal.m_length));
                            // For offset 6 and length 12, SHIFT_0 = 6 and SHIFT_1 = 6 − 2 = 4,
                            // with mask 0x0F.
                            byte shift0 = (byte)(24 - bitOffset - signal.m_length);
                            byte shift1 = (byte)(bitOffset - (8 - shift0));
                            writer.AppendFormat("/* Constants for l_u16_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(byteOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_BIT_OFFSET      (" + GetHexByteStr(bitOffset) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_MASK_0          (" + GetHexByteStr(mask) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_SHIFT_0         (" + GetHexByteStr(shift0) + ")");
                            writer.AppendLine("#define " + longName + "_SIG_SHIFT_1         (" + GetHexByteStr(shift1) + ")");
                            break;
                        case CySignalType.BYTE_ARRAY:
                            writer.AppendFormat("/* Constants for l_bytes_rd_{0} */", signal.m_signalName).AppendLine();
                            writer.AppendLine("#define " + longName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(byteOffset) + ")");
                            break;
                    }

                    // Dictionary.Add throws if the same long name is recorded twice.
                    if (mask == 0xFF)
                    {
                        signalMasksFF.Add(longName, mask);
                    }
                    else if (mask == 0)
                    {
                        signalMasks0.Add(longName, mask);
                    }
                }
                else if (frame.m_direction == CyFrameDirection.PUBLISH)
                {
                    // Every frame copy gets its own constants. The comment header is written once,
                    // for the first copy, except for byte arrays, which repeat it.
                    for (int sameSignalInd = 0; sameSignalInd < uniqueSignalEntry.Value.Count; ++sameSignalInd)
                    {
                        // Reset for each copy, so a layout without a mask records 0 for that copy.
                        byte mask0 = 0;
                        CySignalInfo sameSignal = uniqueSignalEntry.Value[sameSignalInd];
                        CyFrameInfo sameSignalFrame = FindFrame(sameSignal.m_frameID);
                        if (sameSignalFrame == null)
                        {
                            continue;
                        }

                        string sameLongName = GetSignalLongApiName(sameSignal, sameSignalFrame);
                        byte sameByteOffset = (byte)(sameSignal.m_startingIndex / 8);
                        byte sameBitOffset = (byte)(sameSignal.m_startingIndex % 8);
                        byte mask1;

                        switch (GetSignalType(sameSignal))
                        {
                            case CySignalType.BOOL:
                                mask0 = (byte)(1 << sameBitOffset);
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_bool_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(sameByteOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_BIT_OFFSET     (" + GetHexByteStr(sameBitOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_0         (" + GetHexByteStr(mask0) + ")");
                                break;
                            case CySignalType.U8_1:
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_u8_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(sameByteOffset) + ")");
                                break;
                            case CySignalType.U8_2:
                                mask0 = (byte)(0xFF >> (8 - sameSignal.m_length));
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_u8_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(sameByteOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_0         (" + GetHexByteStr(mask0) + ")");
                                break;
                            case CySignalType.U8_3:
                                mask0 = (byte)((0xFF >> (sameBitOffset + sameSignal.m_length)) | (0xFF << (8 - sameBitOffset)));
                                byte bitShift = (byte)(8 - sameBitOffset - sameSignal.m_length);
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_u8_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(sameByteOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_BIT_SHIFT      (" + GetHexByteStr(bitShift) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_0         (" + GetHexByteStr(mask0) + ")");
                                break;
                            case CySignalType.U8_4:
                                // Write masks differ from the read ones. For offset 5 and length
                                // 6, MASK_0 = 0xE0 for the first byte and MASK_1 = 0xFF >> 5 =
                                // 0x07 for the next byte.
                                mask0 = (byte)(0xFF << sameBitOffset);
                                mask1 = (byte)(0xFF >> (16 - sameBitOffset - sameSignal.m_length));
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_u8_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET    (" + GetHexByteStr(sameByteOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_BIT_OFFSET     (" + GetHexByteStr(sameBitOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_0         (" + GetHexByteStr(mask0) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_1         (" + GetHexByteStr(mask1) + ")");
                                break;
                            case CySignalType.U16_1:
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_u16_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(sameByteOffset) + ")");
                                break;
                            case CySignalType.U16_2:
                                mask0 = (byte)(0xFF >> (16 - sameSignal.m_length));
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_u16_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(sameByteOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_0          (" + GetHexByteStr(mask0) + ")");
                                break;
                            case CySignalType.U16_3:
                                // For offset 3 and length 12, MASK_0 = 0xF8 and MASK_1 = 0xFF >> 1
                                // = 0x7F.
                                mask0 = (byte)(0xFF << sameBitOffset);
                                mask1 = (byte)(0xFF >> (16 - sameBitOffset - sameSignal.m_length));
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_u16_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(sameByteOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_BIT_OFFSET      (" + GetHexByteStr(sameBitOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_0          (" + GetHexByteStr(mask0) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_1          (" + GetHexByteStr(mask1) + ")");
                                break;
                            case CySignalType.U16_4:
                                mask0 = (byte)(0xFF << sameBitOffset);
                                // Three bytes are touched. For offset 6 and length 12, MASK_0 =
                                // 0xC0 and MASK_1 = 0xFF >> 6 = 0x03.
                                mask1 = (byte)(0xFF >> (24 - sameBitOffset - sameSignal.m_length));
                                if (sameSignalInd == 0)
                                {
                                    writer.AppendFormat("/* Constants for l_u16_wr_{0}() */", sameSignal.m_signalName).AppendLine();
                                }
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(sameByteOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_BIT_OFFSET      (" + GetHexByteStr(sameBitOffset) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_0          (" + GetHexByteStr(mask0) + ")");
                                writer.AppendLine("#define " + sameLongName + "_SIG_MASK_1          (" + GetHexByteStr(mask1) + ")");
                                break;
                            case CySignalType.BYTE_ARRAY:
                                writer.AppendFormat("/* Constants for l_bytes_wr_{0} */", sameSignal.m_signalName).AppendLine();
                                writer.AppendLine("#define " + sameLongName + "_SIG_BYTE_OFFSET     (" + GetHexByteStr(sameByteOffset) + ")");
                                break;
                        }

                        if (mask0 == 0xFF)
                        {
                            signalMasksFF.Add(sameLongName, mask0);
                        }
                        else if (mask0 == 0)
                        {
                            signalMasks0.Add(sameLongName, mask0);
                        }
                    }
                }
                writer.AppendLine("");
            }

            // For example, position 10 gives BYTE_OFFSET_0 0x01u and MASK_0 0x04u.
            foreach (KeyValuePair<string, int> flagEntry in m_flagBitPos)
            {
                flagDefinesWriter.AppendFormat("/* l_flg_tst_{0}() and l_flg_clr_{0}() */", flagEntry.Key).AppendLine();
                flagDefinesWriter.AppendFormat("#define {0}_{1}_FRAME_FLAG_BYTE_OFFSET_0    ({2})", m_instName, flagEntry.Key, GetHexByteStr((byte)(flagEntry.Value / 8))).AppendLine();
                flagDefinesWriter.AppendFormat("#define {0}_{1}_FRAME_FLAG_MASK_0           ({2})", m_instName, flagEntry.Key, GetHexByteStr((byte)(1 << (flagEntry.Value % 8)))).AppendLine();
                flagDefinesWriter.AppendLine();
            }

            writer.AppendLine();
            // The flag defines, including MRF and SRF, are placed after every signal constant.
            writer.Append(flagDefinesWriter.ToString());
        }

        /// <summary>
        /// Sorts prototypes for the per-signal read and write functions into four width buckets
        /// each. A bucket's dispatcher prototype is added only when the bucket has entries. Flag
        /// test and clear prototypes follow for MRF and SRF, signals, per-frame copies and frames,
        /// and the flag dispatchers close the block.
        /// </summary>
        private void GenerateFuncPrototypes(StringBuilder writer)
        {
            // Index 0 holds bool, 1 u8, 2 u16 and 3 byte arrays, for both reads and writes.
            StringBuilder[] rdWriters = new StringBuilder[4];
            StringBuilder[] wrWriters = new StringBuilder[4];
            StringBuilder flgTstWriter = new StringBuilder();
            StringBuilder flgClrWriter = new StringBuilder();

            for (int i = 0; i < rdWriters.Length; ++i)
            {
                rdWriters[i] = new StringBuilder();
                wrWriters[i] = new StringBuilder();
            }

            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                flgTstWriter.AppendLine("l_bool l_flg_tst_MRF(void)`=ReentrantKeil(\"l_flg_tst_MRF\")`;");
                flgTstWriter.AppendLine("l_bool l_flg_tst_SRF(void)`=ReentrantKeil(\"l_flg_tst_SRF\")`;");
                flgClrWriter.AppendLine("void l_flg_clr_MRF(void);");
                flgClrWriter.AppendLine("void l_flg_clr_SRF(void);");
            }

            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                CySignalInfo signal = uniqueSignalEntry.Value[0];
                if (signal.m_frameID < 0)
                {
                    continue;
                }
                CyFrameInfo frame = FindFrame(signal.m_frameID);
                if (frame == null)
                {
                    continue;
                }

                if (frame.m_direction == CyFrameDirection.SUBSCRIBE)
                {
                    switch (GetSignalType(signal))
                    {
                        case CySignalType.BOOL:
                            rdWriters[0].AppendFormat("l_bool l_bool_rd_{0}(void)`=ReentrantKeil(\"l_bool_rd_{0}\")`;", signal.m_signalName).AppendLine();
                            break;
                        case CySignalType.U8_1:
                        case CySignalType.U8_2:
                        case CySignalType.U8_3:
                        case CySignalType.U8_4:
                            rdWriters[1].AppendFormat("l_u8 l_u8_rd_{0}(void)`=ReentrantKeil(\"l_u8_rd_{0}\")`;", signal.m_signalName).AppendLine();
                            break;
                        case CySignalType.U16_1:
                        case CySignalType.U16_2:
                        case CySignalType.U16_3:
                        case CySignalType.U16_4:
                            rdWriters[2].AppendFormat("l_u16 l_u16_rd_{0}(void)`=ReentrantKeil(\"l_u16_rd_{0}\")`;", signal.m_signalName).AppendLine();
                            break;
                        case CySignalType.BYTE_ARRAY:
                            rdWriters[3].AppendFormat("void l_bytes_rd_{0}(l_u8 start, l_u8 count, l_u8 pData[])`=ReentrantKeil(\"l_bytes_rd_{0}\")`;", signal.m_signalName).AppendLine();
                            break;
                        default:
                            break;
                    }
                }
                else if (frame.m_direction == CyFrameDirection.PUBLISH)
                {
                    switch (GetSignalType(signal))
                    {
                        case CySignalType.BOOL:
                            wrWriters[0].AppendFormat("void l_bool_wr_{0}(l_bool v);", signal.m_signalName).AppendLine();
                            break;
                        case CySignalType.U8_1:
                        case CySignalType.U8_2:
                        case CySignalType.U8_3:
                        case CySignalType.U8_4:
                            wrWriters[1].AppendFormat("void l_u8_wr_{0}(l_u8 v);", signal.m_signalName).AppendLine();
                            break;
                        case CySignalType.U16_1:
                        case CySignalType.U16_2:
                        case CySignalType.U16_3:
                        case CySignalType.U16_4:
                            wrWriters[2].AppendFormat("void l_u16_wr_{0}(l_u16 v);", signal.m_signalName).AppendLine();
                            break;
                        case CySignalType.BYTE_ARRAY:
                            wrWriters[3].AppendFormat("void l_bytes_wr_{0}(l_u8 start, l_u8 count, const l_u8* const pData);", signal.m_signalName).AppendLine();
                            break;
                        default:
                            break;
                    }
                }

                if (signal.m_attribute != CySignalAttribute.RESPONSE_ERROR)
                {
                    flgTstWriter.AppendFormat("l_bool l_flg_tst_{0}(void)`=ReentrantKeil(\"l_flg_tst_{0}\")`;", signal.m_signalName).AppendLine();
                    flgClrWriter.AppendFormat("void   l_flg_clr_{0}(void);", signal.m_signalName).AppendLine();
                }

                // Names carried in several frames also get one flag prototype per copy, named like
                // their m_flagBitPos keys.
                if (uniqueSignalEntry.Value.Count > 1)
                {
                    for (int sameSignalInd = 0; sameSignalInd < uniqueSignalEntry.Value.Count; ++sameSignalInd)
                    {
                        CySignalInfo additionalSignal = uniqueSignalEntry.Value[sameSignalInd];
                        if (additionalSignal.m_frameID >= 0)
                        {
                            CyFrameInfo additionalSignalFrame = FindFrame(additionalSignal.m_frameID);
                            if (additionalSignalFrame != null)
                            {
                                flgTstWriter.AppendFormat("l_bool l_flg_tst_{0}(void)`=ReentrantKeil(\"l_flg_tst_{0}\")`;", GetSignalFrameApiName(additionalSignal, additionalSignalFrame)).AppendLine();
                                flgClrWriter.AppendFormat("void   l_flg_clr_{0}(void);", GetSignalFrameApiName(additionalSignal, additionalSignalFrame)).AppendLine();
                            }
                        }
                    }
                }
            }

            // This mirrors the read and write generators, which emit no dispatcher when they have
            // no per-signal functions.
            if (rdWriters[0].Length > 0)
            {
                rdWriters[0].AppendLine("l_bool l_bool_rd(l_signal_handle sss)`=ReentrantKeil(\"l_bool_rd\")`;");
            }
            if (rdWriters[1].Length > 0)
            {
                rdWriters[1].AppendLine("l_u8 l_u8_rd(l_signal_handle sss)`=ReentrantKeil(\"l_u8_rd\")`;");
            }
            if (rdWriters[2].Length > 0)
            {
                rdWriters[2].AppendLine("l_u16 l_u16_rd(l_signal_handle sss)`=ReentrantKeil(\"l_u16_rd\")`;");
            }
            if (rdWriters[3].Length > 0)
            {
                rdWriters[3].AppendLine("void l_bytes_rd(l_signal_handle sss, l_u8 start, l_u8 count, l_u8* pData)`=ReentrantKeil(\"l_bytes_rd\")`;");
            }
            if (wrWriters[0].Length > 0)
            {
                wrWriters[0].AppendLine("void l_bool_wr(l_signal_handle sss, l_bool v);");
            }
            if (wrWriters[1].Length > 0)
            {
                wrWriters[1].AppendLine("void l_u8_wr(l_signal_handle sss, l_u8 v);");
            }
            if (wrWriters[2].Length > 0)
            {
                wrWriters[2].AppendLine("void l_u16_wr(l_signal_handle sss, l_u16 v);");
            }
            if (wrWriters[3].Length > 0)
            {
                wrWriters[3].AppendLine("void l_bytes_wr(l_signal_handle sss, l_u8 start, l_u8 count, const l_u8* const pData);");
            }

            // Per-frame flag prototypes, named like the frame entries of m_flagBitPos.
            foreach (CyFrameInfo frame in m_parameters.m_linProperties.m_propertiesFrames.Frames)
            {
                flgTstWriter.AppendFormat("l_bool l_flg_tst_{0}(void);", frame.m_name).AppendLine();
                flgClrWriter.AppendFormat("void   l_flg_clr_{0}(void);", frame.m_name).AppendLine();
            }

            flgTstWriter.AppendLine("l_bool l_flg_tst(l_flag_handle fff)`=ReentrantKeil(\"l_flg_tst\")`;");
            flgClrWriter.AppendLine("void l_flg_clr(l_flag_handle fff);");

            writer.AppendLine("/* Core API: Signal Interaction  Functions */");
            for (int i = 0; i < rdWriters.Length; ++i)
            {
                writer.Append(rdWriters[i].ToString());
            }
            writer.AppendLine();
            for (int i = 0; i < wrWriters.Length; ++i)
            {
                writer.Append(wrWriters[i].ToString());
            }
            writer.AppendLine();
            writer.AppendLine("/* Core API Functions: Notification */");
            writer.Append(flgTstWriter.ToString());
            writer.AppendLine();
            writer.Append(flgClrWriter.ToString());
        }

        /// <summary>
        /// Emits the counts of frames, event-triggered frames, signals and unique signal names as
        /// byte literals. It then emits the index of the frame carrying the first response-error
        /// signal.
        /// </summary>
        private void GenerateGeneralInfo(StringBuilder writer)
        {
            int etFramesCount = 0;
            CySignalInfo[] allSignals = m_parameters.m_linProperties.m_propertiesSignals.Signals;
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;

            for (int i = 0; i < allFrames.Length; ++i)
            {
                if (allFrames[i].m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    etFramesCount++;
                }
            }

            writer.AppendFormat("#define {0}_NUM_FRAMES            ({1})", m_instName, GetHexByteStr((byte)allFrames.Length)).AppendLine();
            writer.AppendFormat("#define {0}_NUM_ET_FRAMES         ({1})", m_instName, GetHexByteStr((byte)etFramesCount)).AppendLine();
            writer.AppendFormat("#define {0}_NUM_SIGNALS           ({1})", m_instName, GetHexByteStr((byte)allSignals.Length)).AppendLine();
            writer.AppendFormat("#define {0}_NUM_UNIQUE_SIGNALS    ({1})", m_instName, GetHexByteStr((byte)m_signalsDict.Count)).AppendLine();

            int responseErrorFrameIndex = -1;
            for (int sigInd = 0; sigInd < allSignals.Length; ++sigInd)
            {
                if (allSignals[sigInd].m_attribute == CySignalAttribute.RESPONSE_ERROR)
                {
                    for (int frameInd = 0; frameInd < allFrames.Length; ++frameInd)
                    {
                        if (allFrames[frameInd].m_defaultID == allSignals[sigInd].m_frameID)
                        {
                            responseErrorFrameIndex = frameInd;
                            break;
                        }
                    }
                    break;
                }
            }

            // With no response-error signal, or no frame matching its id, the index stays −1,
            // which the byte cast turns into 0xFFu.
            writer.AppendFormat("#define {0}_RESPONSE_ERROR_FRAME_INDEX    ({1})", m_instName, GetHexByteStr((byte)responseErrorFrameIndex)).AppendLine();
        }

        /// <summary>
        /// Handles are numbered from 0 in the dictionary's enumeration order, the same order the
        /// generators walk. MRF and SRF take the next two numbers.
        /// </summary>
        private void GenerateSignalHandles(StringBuilder writer)
        {
            byte signalHandle = 0;
            foreach (KeyValuePair<string, List<CySignalInfo>> uniqueSignalEntry in m_signalsDict)
            {
                writer.AppendFormat("#define {0}_SIGNAL_HANDLE        ({1})", uniqueSignalEntry.Key, GetHexByteStr(signalHandle++)).AppendLine();
            }
            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                writer.AppendFormat("#define MRF_SIGNAL_HANDLE        ({0})", GetHexByteStr(signalHandle++)).AppendLine();
                writer.AppendFormat("#define SRF_SIGNAL_HANDLE        ({0})", GetHexByteStr(signalHandle)).AppendLine();
            }
        }

        /// <summary>
        /// Flag handles are the bit positions from m_flagBitPos, so MRF 0 and SRF 1 match the two
        /// bits reserved there.
        /// </summary>
        private void GenerateFlagHandles(StringBuilder writer)
        {
            if (m_parameters.m_linProperties.m_propertiesTransportLayer.m_useTransportLayer)
            {
                writer.AppendFormat("#define MRF_FLAG_HANDLE        ({0})", GetHexByteStr(0)).AppendLine();
                writer.AppendFormat("#define SRF_FLAG_HANDLE        ({0})", GetHexByteStr(1)).AppendLine();
            }
            foreach (KeyValuePair<string, int> flagEntry in m_flagBitPos)
            {
                writer.AppendFormat("#define {0}_FLAG_HANDLE        ({1})", flagEntry.Key, GetHexByteStr((byte)flagEntry.Value)).AppendLine();
            }
        }

        /// <summary>
        /// Emits the macros used by SetAssociatedFlags and the event-triggered flag code. For each
        /// non-zero mask byte a frame gets SET_FLAGS offset and mask defines. An unconditional
        /// frame with a partner gets CLEAR_ET_FLAGS defines, and each event-triggered frame gets
        /// MANAGE_ET_FLAGS defines.
        /// </summary>
        private void GenerateFrameFlagMasks(StringBuilder writer)
        {
            CyFrameInfo[] allFrames = m_parameters.m_linProperties.m_propertiesFrames.Frames;
            for (int i = 0; i < allFrames.Length; ++i)
            {
                CyFrameInfo frame = allFrames[i];
                for (int maskByteInd = 0; maskByteInd < m_frameFlagMasks.GetLength(1); ++maskByteInd)
                {
                    if (m_frameFlagMasks[i, maskByteInd] > 0)
                    {
                        // The byte index is both the name suffix and the value; for example,
                        // _FLAG_BYTE_OFFSET_1 is 0x01u.
                        writer.AppendFormat("#define {0}_ISR_AUX_SET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}        ({3})",
                            m_instName, frame.m_name, maskByteInd, GetHexByteStr((byte)maskByteInd)).AppendLine();
                        writer.AppendFormat("#define {0}_ISR_AUX_SET_FLAGS_{1}_FLAG_MASK_{2}        ({3})",
                            m_instName, frame.m_name, maskByteInd, GetHexByteStr(m_frameFlagMasks[i, maskByteInd])).AppendLine();
                    }
                }

                if (frame.m_type == CyFrameType.UNCONDITIONAL)
                {
                    if (m_frameNameUncondvsFrameNameET.ContainsKey(frame.m_name))
                    {
                        // Uses the partner's event-triggered position: position 9 gives suffix 1
                        // and mask 0x02.
                        int etFlagBitPos = m_frameNameVsETFlagBitPos[m_frameNameUncondvsFrameNameET[frame.m_name]];
                        writer.AppendFormat("#define {0}_ISR_AUX_CLEAR_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}        ({3})",
                            m_instName, frame.m_name, etFlagBitPos / 8, GetHexByteStr((byte)(etFlagBitPos / 8))).AppendLine();
                        writer.AppendFormat("#define {0}_ISR_AUX_CLEAR_ET_FLAGS_{1}_FLAG_MASK_{2}        ({3})",
                            m_instName, frame.m_name, etFlagBitPos / 8, GetHexByteStr((byte)(1 << (etFlagBitPos % 8)))).AppendLine();
                    }
                }
                else if (frame.m_type == CyFrameType.EVENT_TRIGGERED)
                {
                    int etFlagBitPos = m_frameNameVsETFlagBitPos[frame.m_name];
                    writer.AppendFormat("#define {0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_BYTE_OFFSET_{2}        ({3})",
                        m_instName, frame.m_name, etFlagBitPos / 8, GetHexByteStr((byte)(etFlagBitPos / 8))).AppendLine();
                    writer.AppendFormat("#define {0}_ISR_AUX_MANAGE_ET_FLAGS_{1}_FLAG_MASK_{2}        ({3})",
                        m_instName, frame.m_name, etFlagBitPos / 8, GetHexByteStr((byte)(1 << (etFlagBitPos % 8)))).AppendLine();
                }
            }
        }
        #endregion //Tables and definitions
    }
}
