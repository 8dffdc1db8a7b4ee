// Written from its callers (022's mapper): the primitives a synthesized RTL netlist is made of besides
// the device's own blocks (buffers, the tri-state buffer, flip-flops, the equation that drives one
// signal, the analog buffer), which every RTL design defines, and the equation component.
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.DeviceDb.Arch
{
    /// <summary>A buffer: y follows x.</summary>
    [CySerializable]
    public class CyCompDefBuf : CyCompDef
    {
        public const string RAW_NAME = "cy_buf";
        public readonly CyPortDef x;
        public readonly CyPortDef y;

        public CyCompDefBuf(DralaLix design) : this(design, RAW_NAME) { }
        protected CyCompDefBuf(DralaLix design, string rawName) : base(design, rawName)
        {
            x = AddPortDef("x", CyDirection.IN);
            y = AddPortDef("y", CyDirection.OUT);
        }
        protected CyCompDefBuf(CyArchiver ar) : base(ar) { }
    }

    /// <summary>The analog buffer inside a design (y follows x; both analog).</summary>
    [CySerializable]
    public class CyCompDefABufInternal : CyCompDef
    {
        public const string RAW_NAME = "cy_abuf_internal";
        public readonly CyPortDef x;
        public readonly CyPortDef y;

        public CyCompDefABufInternal(DralaLix design) : base(design, RAW_NAME)
        {
            x = AddPortDef("x", CyDirection.IN, CySignalType.ANALOG);
            y = AddPortDef("y", CyDirection.OUT, CySignalType.ANALOG);
        }
        protected CyCompDefABufInternal(CyArchiver ar) : base(ar) { }
    }

    /// <summary>A tri-state buffer: y (the pin side) is x while oe is 1; yfb is what the pin reads back.</summary>
    [CySerializable]
    public class CyCompDefBufoe : CyCompDef
    {
        public const string RAW_NAME = "cy_bufoe";
        public readonly CyPortDef x;
        public readonly CyPortDef oe;
        public readonly CyPortDef y;
        public readonly CyPortDef yfb;

        public CyCompDefBufoe(DralaLix design) : base(design, RAW_NAME)
        {
            x = AddPortDef("x", CyDirection.IN);
            oe = AddPortDef("oe", CyDirection.IN);
            y = AddPortDef("y", CyDirection.OUT);
            yfb = AddPortDef("yfb", CyDirection.OUT);
        }
        protected CyCompDefBufoe(CyArchiver ar) : base(ar) { }
    }

    /// <summary>A D flip-flop with set, reset and clock enable: q takes d on clk while e is 1.</summary>
    [CySerializable]
    public class CyCompDefDsrffe : CyCompDef
    {
        public const string RAW_NAME = "cy_dsrffe";
        public readonly CyPortDef d;
        public readonly CyPortDef s;
        public readonly CyPortDef r;
        public readonly CyPortDef e;
        public readonly CyPortDef clk;
        public readonly CyPortDef q;

        public CyCompDefDsrffe(DralaLix design) : base(design, RAW_NAME)
        {
            d = AddPortDef("d", CyDirection.IN);
            s = AddPortDef("s", CyDirection.IN);
            r = AddPortDef("r", CyDirection.IN);
            e = AddPortDef("e", CyDirection.IN);
            clk = AddPortDef("clk", CyDirection.IN);
            clk.ClockFlags = PortDefClockFlags.Clock;
            q = AddPortDef("q", CyDirection.OUT);
        }
        protected CyCompDefDsrffe(CyArchiver ar) : base(ar) { }
    }

    /// <summary>A T flip-flop with set and reset: q toggles on clk while t is 1.</summary>
    [CySerializable]
    public class CyCompDefTsrff : CyCompDef
    {
        public const string RAW_NAME = "cy_tsrff";
        public readonly CyPortDef t;
        public readonly CyPortDef s;
        public readonly CyPortDef r;
        public readonly CyPortDef clk;
        public readonly CyPortDef q;

        public CyCompDefTsrff(DralaLix design) : base(design, RAW_NAME)
        {
            t = AddPortDef("t", CyDirection.IN);
            s = AddPortDef("s", CyDirection.IN);
            r = AddPortDef("r", CyDirection.IN);
            clk = AddPortDef("clk", CyDirection.IN);
            clk.ClockFlags = PortDefClockFlags.Clock;
            q = AddPortDef("q", CyDirection.OUT);
        }
        protected CyCompDefTsrff(CyArchiver ar) : base(ar) { }
    }

    /// <summary>An equation driving y; its port x has one bit for each signal the equation reads.</summary>
    [CySerializable]
    public class CyCompDefEqn : CyCompDef
    {
        public const string RAW_NAME = "cy_eqn";
        public readonly CyPortDef x;
        public readonly CyPortDef y;

        public CyCompDefEqn(DralaLix design) : base(design, RAW_NAME)
        {
            x = AddPortDef("x", CyDirection.IN, design.CompDefMgr.ImplicitWidth, CySignalType.DIGITAL);
            y = AddPortDef("y", CyDirection.OUT);
        }
        protected CyCompDefEqn(CyArchiver ar) : base(ar) { }
    }

    /// <summary>An instance of the equation primitive: y is its equation of the signals on x.</summary>
    [CySerializable]
    public class CyCompEqn : CyComp
    {
        private CyEqn m_eqn;

        public CyCompEqn(DralaLix design, CyCompDefEqn def, CyName name, CyEqn eqn, CySignal y)
            : base(design, def, name)
        {
            Eqn = eqn;
            SetSignal(y, def.y);
        }
        protected CyCompEqn(CyArchiver ar) : base(ar) { }

        /// <summary>The equation; setting it puts the signals it reads on x.</summary>
        public CyEqn Eqn
        {
            get { return m_eqn; }
            set
            {
                m_eqn = value;
                SetEqn(value, ((CyCompDefEqn)CompDef).x);
            }
        }
    }
}
