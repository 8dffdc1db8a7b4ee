/*
 * Defines six component definitions, each a CyCompDef subclass that declares a fixed set of
 * digital ports for a DralaLix design. Each public constructor passes the design and its RAW_NAME
 * string to the base constructor. It then calls AddPortDef once per port and keeps each returned
 * CyPortDef in a readonly field, so other code can reach a port through the field. The protected
 * constructor that takes a CyArchiver only forwards to the base and assigns no port field itself.
 * A port is added either with the three-argument AddPortDef or with a longer overload that also
 * takes a null and a count.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    /// <summary>
    /// This file contains component definitions for the library components.
    /// </summary>
    [CySerializable()]
    [CyTypeMapper()]
    [Guid("4385BC44-CD18-4b7d-924B-F702EB505F29")]
    [DebuggerDisplay("Name={Name}")]
    internal class CyCompDefP3DPRtl : CyCompDef
    {
        /// <summary>
        /// The string handed to the base constructor together with the design; every RAW_NAME in
        /// this file is different from the others.
        /// </summary>
        public const String RAW_NAME = "cy_psoc3_dp";

        /// <summary>
        /// Each field holds the CyPortDef returned by the matching AddPortDef call in the public
        /// constructor. The port's name is the string passed to that call, not the field name.
        /// </summary>
        public readonly CyPortDef m_clk;
        public readonly CyPortDef m_reset;
        public readonly CyPortDef m_cs_addr;
        public readonly CyPortDef m_route_si;
        public readonly CyPortDef m_route_ci;
        public readonly CyPortDef m_f0_load;
        public readonly CyPortDef m_f1_load;
        public readonly CyPortDef m_d0_load;
        public readonly CyPortDef m_d1_load;
        public readonly CyPortDef m_ce0;
        public readonly CyPortDef m_cl0;
        public readonly CyPortDef m_z0;
        public readonly CyPortDef m_ff0;
        public readonly CyPortDef m_ce1;
        public readonly CyPortDef m_cl1;
        public readonly CyPortDef m_z1;
        public readonly CyPortDef m_ff1;
        public readonly CyPortDef m_ov_msb;
        public readonly CyPortDef m_co_msb;
        public readonly CyPortDef m_cmsb;
        public readonly CyPortDef m_so;
        public readonly CyPortDef m_f0_bus_stat;
        public readonly CyPortDef m_f0_blk_stat;
        public readonly CyPortDef m_f1_bus_stat;
        public readonly CyPortDef m_f1_blk_stat;
        public readonly CyPortDef m_ce0_reg;
        public readonly CyPortDef m_cl0_reg;
        public readonly CyPortDef m_z0_reg;
        public readonly CyPortDef m_ff0_reg;
        public readonly CyPortDef m_ce1_reg;
        public readonly CyPortDef m_cl1_reg;
        public readonly CyPortDef m_z1_reg;
        public readonly CyPortDef m_ff1_reg;
        public readonly CyPortDef m_ov_msb_reg;
        public readonly CyPortDef m_co_msb_reg;
        public readonly CyPortDef m_cmsb_reg;
        public readonly CyPortDef m_so_reg;
        public readonly CyPortDef m_f0_bus_stat_reg;
        public readonly CyPortDef m_f0_blk_stat_reg;
        public readonly CyPortDef m_f1_bus_stat_reg;
        public readonly CyPortDef m_f1_blk_stat_reg;
        public readonly CyPortDef m_ci;
        public readonly CyPortDef m_co;
        public readonly CyPortDef m_sir;
        public readonly CyPortDef m_sor;
        public readonly CyPortDef m_sil;
        public readonly CyPortDef m_sol;
        public readonly CyPortDef m_msbi;
        public readonly CyPortDef m_msbo;
        public readonly CyPortDef m_cei;
        public readonly CyPortDef m_ceo;
        public readonly CyPortDef m_cli;
        public readonly CyPortDef m_clo;
        public readonly CyPortDef m_zi;
        public readonly CyPortDef m_zo;
        public readonly CyPortDef m_fi;
        public readonly CyPortDef m_fo;
        public readonly CyPortDef m_cfbi;
        public readonly CyPortDef m_cfbo;
        public readonly CyPortDef m_pi;
        public readonly CyPortDef m_po;
        public readonly CyPortDef m_capi;
        public readonly CyPortDef m_capo;




        /// <summary>
        /// This constructor body assigns none of the readonly port fields. Any value they hold on
        /// an instance built this way comes from the base constructor or the archiver, not from
        /// this class.
        /// </summary>
        protected CyCompDefP3DPRtl(CyArchiver ar)
            : base(ar) { }

        /// <summary>
        /// Adds 63 ports, one for each readonly field above, after the base constructor has run
        /// with the design and RAW_NAME.
        /// </summary>
        public CyCompDefP3DPRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // The AddPortDef calls run in the order written here. That order differs from the
            // field declarations in one place: capi/capo are added before cfbi/cfbo but are
            // declared after them.
            m_clk = AddPortDef("clk", CyDirection.INPUT, CySignalType.DIGITAL);
            m_reset = AddPortDef("reset", CyDirection.INPUT, CySignalType.DIGITAL);
            // cs_addr is the only port in the first input group to use the longer overload,
            // passing a null and a count of 3; the other inputs before ce0 use the three-argument
            // form.
            m_cs_addr = AddPortDef("cs_addr", CyDirection.INPUT, null, 3, CySignalType.DIGITAL);
            m_route_si = AddPortDef("route_si", CyDirection.INPUT, CySignalType.DIGITAL);
            m_route_ci = AddPortDef("route_ci", CyDirection.INPUT, CySignalType.DIGITAL);
            m_f0_load = AddPortDef("f0_load", CyDirection.INPUT, CySignalType.DIGITAL);
            m_f1_load = AddPortDef("f1_load", CyDirection.INPUT, CySignalType.DIGITAL);
            m_d0_load = AddPortDef("d0_load", CyDirection.INPUT, CySignalType.DIGITAL);
            m_d1_load = AddPortDef("d1_load", CyDirection.INPUT, CySignalType.DIGITAL);
            // Each output from ce0 to f1_blk_stat has a counterpart in the next group whose port
            // name adds _reg. Both groups list the same sixteen base names in the same order.
            m_ce0 = AddPortDef("ce0", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_cl0 = AddPortDef("cl0", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_z0 = AddPortDef("z0", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_ff0 = AddPortDef("ff0", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_ce1 = AddPortDef("ce1", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_cl1 = AddPortDef("cl1", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_z1 = AddPortDef("z1", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_ff1 = AddPortDef("ff1", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_ov_msb = AddPortDef("ov_msb", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_co_msb = AddPortDef("co_msb", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_cmsb = AddPortDef("cmsb", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_so = AddPortDef("so", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_f0_bus_stat = AddPortDef("f0_bus_stat", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_f0_blk_stat = AddPortDef("f0_blk_stat", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_f1_bus_stat = AddPortDef("f1_bus_stat", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_f1_blk_stat = AddPortDef("f1_blk_stat", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // The _reg outputs repeat the sixteen names above in the same order, so a maintainer
            // comparing the two lists can match them line by line.
            m_ce0_reg = AddPortDef("ce0_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_cl0_reg = AddPortDef("cl0_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_z0_reg = AddPortDef("z0_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_ff0_reg = AddPortDef("ff0_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_ce1_reg = AddPortDef("ce1_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_cl1_reg = AddPortDef("cl1_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_z1_reg = AddPortDef("z1_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_ff1_reg = AddPortDef("ff1_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_ov_msb_reg = AddPortDef("ov_msb_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_co_msb_reg = AddPortDef("co_msb_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_cmsb_reg = AddPortDef("cmsb_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_so_reg = AddPortDef("so_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_f0_bus_stat_reg = AddPortDef("f0_bus_stat_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_f0_blk_stat_reg = AddPortDef("f0_blk_stat_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_f1_bus_stat_reg = AddPortDef("f1_bus_stat_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_f1_blk_stat_reg = AddPortDef("f1_blk_stat_reg", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // From ci on, ports come in input/output pairs, each input directly followed by its
            // output: ci/co, sir/sor, sil/sol, msbi/msbo, and so on through pi/po.
            m_ci = AddPortDef("ci", CyDirection.INPUT, CySignalType.DIGITAL);
            m_co = AddPortDef("co", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_sir = AddPortDef("sir", CyDirection.INPUT, CySignalType.DIGITAL);
            m_sor = AddPortDef("sor", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_sil = AddPortDef("sil", CyDirection.INPUT, CySignalType.DIGITAL);
            m_sol = AddPortDef("sol", CyDirection.OUTPUT, CySignalType.DIGITAL);
            m_msbi = AddPortDef("msbi", CyDirection.INPUT, CySignalType.DIGITAL);
            m_msbo = AddPortDef("msbo", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // Five pairs here (cei/ceo, cli/clo, zi/zo, fi/fo, capi/capo) pass a count of 2
            // through the longer overload. cfbi/cfbo below go back to the three-argument form.
            m_cei = AddPortDef("cei", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
            m_ceo = AddPortDef("ceo", CyDirection.OUTPUT, null, 2, CySignalType.DIGITAL);
            m_cli = AddPortDef("cli", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
            m_clo = AddPortDef("clo", CyDirection.OUTPUT, null, 2, CySignalType.DIGITAL);
            m_zi = AddPortDef("zi", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
            m_zo = AddPortDef("zo", CyDirection.OUTPUT, null, 2, CySignalType.DIGITAL);
            m_fi = AddPortDef("fi", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
            m_fo = AddPortDef("fo", CyDirection.OUTPUT, null, 2, CySignalType.DIGITAL);
            m_capi = AddPortDef("capi", CyDirection.INPUT, null, 2, CySignalType.DIGITAL);
            m_capo = AddPortDef("capo", CyDirection.OUTPUT, null, 2, CySignalType.DIGITAL);
            m_cfbi = AddPortDef("cfbi", CyDirection.INPUT, CySignalType.DIGITAL);
            m_cfbo = AddPortDef("cfbo", CyDirection.OUTPUT, CySignalType.DIGITAL);
            // pi and po pass a count of 8, the largest count used by any port in this file;
            // control and status use the same value.
            m_pi = AddPortDef("pi", CyDirection.INPUT, null, 8, CySignalType.DIGITAL);
            m_po = AddPortDef("po", CyDirection.OUTPUT, null, 8, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Declares clock and reset inputs and one control output. Like every class in this file, it
    /// has its own Guid value, different from the others.
    /// </summary>
    [CySerializable()]
    [CyTypeMapper()]
    [Guid("E5F3EA49-1C74-4f93-9343-7243CC759B99")]
    [DebuggerDisplay("Name={Name}")]
    internal class CyCompDefP3ControlRtl : CyCompDef
    {
        public const String RAW_NAME = "cy_psoc3_control";

        /// <summary>
        /// Here the field m_clk is added under the port name "clock", while CyCompDefP3DPRtl adds
        /// its m_clk as "clk"; the two classes do not share port names for that field.
        /// </summary>
        public readonly CyPortDef m_clk;
        public readonly CyPortDef m_reset;
        public readonly CyPortDef m_control;

        /// <summary>
        /// Same as the other archiver constructors in this file: it forwards to the base and sets
        /// no port field.
        /// </summary>
        protected CyCompDefP3ControlRtl(CyArchiver ar)
            : base(ar) { }

        public CyCompDefP3ControlRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            m_clk = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            m_reset = AddPortDef("reset", CyDirection.INPUT, CySignalType.DIGITAL);
            // control is the only output and the only port in this class added with the longer
            // overload, passing a count of 8.
            m_control = AddPortDef("control", CyDirection.OUTPUT, null, 8, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Holds the same kind of eight-count port as the control definition, but here it is an input,
    /// and every port in the class is an input.
    /// </summary>
    [CySerializable()]
    [CyTypeMapper()]
    [Guid("0A4E9203-9AD8-48e0-8D68-45A8AF1ACB1E")]
    [DebuggerDisplay("Name={Name}")]
    internal class CyCompDefP3StatusRtl : CyCompDef
    {
        public const String RAW_NAME = "cy_psoc3_status";

        public readonly CyPortDef m_status;
        public readonly CyPortDef m_clock;
        public readonly CyPortDef m_reset;

        protected CyCompDefP3StatusRtl(CyArchiver ar)
            : base(ar) { }

        /// <summary>
        /// Adds status first, then clock and reset; this matches the field declaration order,
        /// unlike the control definition, where clock comes first.
        /// </summary>
        public CyCompDefP3StatusRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // status passes a null and a count of 8 through the longer overload; clock and reset
            // are single-signal inputs.
            m_status = AddPortDef("status", CyDirection.INPUT, null, 8, CySignalType.DIGITAL);
            m_clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            m_reset = AddPortDef("reset", CyDirection.INPUT, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Has the same port names as CyCompDefP3StatusRtl, plus one extra output.
    /// </summary>
    [CySerializable()]
    [CyTypeMapper()]
    [Guid("DAB9A083-0B7B-4ba9-8C74-235787D209B7")]
    [DebuggerDisplay("Name={Name}")]
    internal class CyCompDefP3StatusIRtl : CyCompDef
    {
        public const String RAW_NAME = "cy_psoc3_statusi";

        public readonly CyPortDef m_status;
        public readonly CyPortDef m_clock;
        public readonly CyPortDef m_reset;
        /// <summary>
        /// Has no counterpart in CyCompDefP3StatusRtl; it is set by the last AddPortDef call in the
        /// constructor below.
        /// </summary>
        public readonly CyPortDef m_interrupt;

        protected CyCompDefP3StatusIRtl(CyArchiver ar)
            : base(ar) { }

        public CyCompDefP3StatusIRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            // status takes a count of 7 here rather than the 8 used by CyCompDefP3StatusRtl. The
            // calls that follow for clock and reset are identical in both classes.
            m_status = AddPortDef("status", CyDirection.INPUT, null, 7, CySignalType.DIGITAL);
            m_clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            m_reset = AddPortDef("reset", CyDirection.INPUT, CySignalType.DIGITAL);
            // interrupt is the only output, and the only port this class adds beyond those of
            // CyCompDefP3StatusRtl.
            m_interrupt = AddPortDef("interrupt", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Declares three single-signal ports: clock and sc_in as inputs, and sc_out as the output.
    /// </summary>
    [CySerializable()]
    [CyTypeMapper()]
    [Guid("FFBC2801-ABF3-4343-8065-7C88DE3C9209")]
    [DebuggerDisplay("Name={Name}")]
    internal class CyCompDefP3SyncRtl : CyCompDef
    {
        public const String RAW_NAME = "cy_psoc3_sync";

        public readonly CyPortDef m_clock;
        public readonly CyPortDef m_scin;
        public readonly CyPortDef m_scout;

        protected CyCompDefP3SyncRtl(CyArchiver ar)
            : base(ar) { }

        /// <summary>
        /// None of these calls uses the longer overload, so no port in this class passes a count.
        /// </summary>
        public CyCompDefP3SyncRtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            m_clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            // The fields m_scin and m_scout drop the underscore that the port names sc_in and
            // sc_out keep.
            m_scin = AddPortDef("sc_in", CyDirection.INPUT, CySignalType.DIGITAL);
            m_scout = AddPortDef("sc_out", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }

    /// <summary>
    /// Declares four single-signal inputs and two outputs; only one of the outputs passes a count.
    /// </summary>
    [CySerializable()]
    [CyTypeMapper()]
    [Guid("03D69876-FD05-4572-A55A-9FB10E83E40D")]
    [DebuggerDisplay("Name={Name}")]
    internal class CyCompDefP3Count7Rtl : CyCompDef
    {
        public const String RAW_NAME = "cy_psoc3_count7";

        public readonly CyPortDef m_clock;
        public readonly CyPortDef m_reset;
        public readonly CyPortDef m_load;
        public readonly CyPortDef m_enable;
        public readonly CyPortDef m_count;
        public readonly CyPortDef m_tc;

        protected CyCompDefP3Count7Rtl(CyArchiver ar)
            : base(ar) { }

        /// <summary>
        /// All four inputs are added before the two outputs, and the field declarations follow the
        /// same order.
        /// </summary>
        public CyCompDefP3Count7Rtl(DralaLix design)
            : base(design, RAW_NAME)
        {
            m_clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.DIGITAL);
            m_reset = AddPortDef("reset", CyDirection.INPUT, CySignalType.DIGITAL);
            m_load = AddPortDef("load", CyDirection.INPUT, CySignalType.DIGITAL);
            m_enable = AddPortDef("enable", CyDirection.INPUT, CySignalType.DIGITAL);
            // count is the only port in this class added with the longer overload, passing a count
            // of 7.
            m_count = AddPortDef("count", CyDirection.OUTPUT, null, 7, CySignalType.DIGITAL);
            // tc is a single-signal output added last, with the three-argument form.
            m_tc = AddPortDef("tc", CyDirection.OUTPUT, CySignalType.DIGITAL);
        }
    }
}
