// Written from its callers (absent from the first commit): the connectivity of a schematic
// (connection nodes of wires, terminals and sheet connectors, merged when their end points meet),
// the model's signals, the wire, and the annotation attached to a wire or terminal.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>The bounding box of a connectable's two end points.</summary>
    public class CyBox
    {
        public CyBox(float x1, float y1, float x2, float y2)
        {
            Left = Math.Min(x1, x2);
            Right = Math.Max(x1, x2);
            Top = Math.Min(y1, y2);
            Bottom = Math.Max(y1, y2);
        }

        public float Left { get; private set; }
        public float Right { get; private set; }
        public float Top { get; private set; }
        public float Bottom { get; private set; }

        public bool Contains(PointF pt)
        {
            return pt.X >= Left && pt.X <= Right && pt.Y >= Top && pt.Y <= Bottom;
        }
    }

    /// <summary>
    /// A connectable's place in the schematic's network: its neighbours (the connectables an end
    /// point of which meets one of its own) and its state (DIRTY until the network is brought up
    /// to date).
    /// </summary>
    public class CyConnNode
    {
        private readonly List<ICyConnectable> m_neighbors = new List<ICyConnectable>();

        internal CyConnNode(ICyConnectable connectable)
        {
            Connectable = connectable;
            State = CyConnState.DIRTY;
        }

        public ICyConnectable Connectable { get; private set; }

        internal CyConnState State { get; set; }

        internal List<ICyConnectable> Neighbors
        {
            get { return m_neighbors; }
        }

        /// <summary>The neighbours as found when the network was last brought up to date.</summary>
        public IEnumerator<ICyConnectable> pvt_GetEnumerator()
        {
            return new List<ICyConnectable>(m_neighbors).GetEnumerator();
        }

        /// <summary>Every connectable reached through neighbours (the whole net), this one first.</summary>
        public IEnumerator<ICyConnectable> GetScrumEnumerator()
        {
            var seen = new List<ICyConnectable> { Connectable };
            for (int i = 0; i < seen.Count; i++)
            {
                var node = seen[i].pvt_ConnNode as CyConnNode;
                if (node == null)
                {
                    continue;
                }
                foreach (ICyConnectable n in node.m_neighbors)
                {
                    if (!seen.Contains(n))
                    {
                        seen.Add(n);
                    }
                }
            }
            return seen.GetEnumerator();
        }

        /// <summary>Forgets the neighbours (each forgets this one too).</summary>
        public void pvt_CleanNeighbors()
        {
            foreach (ICyConnectable n in m_neighbors)
            {
                var node = n.pvt_ConnNode as CyConnNode;
                if (node != null)
                {
                    node.m_neighbors.Remove(Connectable);
                }
            }
            m_neighbors.Clear();
        }
    }

    /// <summary>A net of a model, named; the wires and terminals that name it hold it.</summary>
    public class CySignal
    {
        private readonly Dictionary<CySignalCreator, int> m_creators = new Dictionary<CySignalCreator, int>();
        private readonly List<CySigSeg> m_sigSegs = new List<CySigSeg>();

        internal CySignal(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        /// <summary>The name without its bus index (a[3] gives a).</summary>
        public string BaseName
        {
            get { return new GarreTecName(Name, GarreTecNameType.NETNAME).BaseName; }
        }

        public string FullNetName
        {
            get { return Name; }
        }

        /// <summary>The signal's type: that of the first connectable that has one, else digital.</summary>
        public CyTermType Type
        {
            get
            {
                foreach (CySigSeg seg in m_sigSegs)
                {
                    foreach (ICyConnectable conn in seg.Connectables)
                    {
                        return conn.TermType;
                    }
                }
                return CyTermType.DIGITAL;
            }
        }

        public IEnumerable<CySigSeg> SigSegs
        {
            get { return m_sigSegs; }
        }

        internal void AddSigSeg(CySigSeg seg)
        {
            m_sigSegs.Add(seg);
        }

        public void pvt_Acquire(CySignalCreator creator)
        {
            int count;
            m_creators.TryGetValue(creator, out count);
            m_creators[creator] = count + 1;
        }

        public void Release(CySignalCreator creator)
        {
            int count;
            if (m_creators.TryGetValue(creator, out count))
            {
                if (count <= 1)
                {
                    m_creators.Remove(creator);
                }
                else
                {
                    m_creators[creator] = count - 1;
                }
            }
        }

        /// <summary>What holds the signal first; None when nothing does.</summary>
        public CySignalCreator Creator
        {
            get
            {
                foreach (CySignalCreator creator in m_creators.Keys)
                {
                    return creator;
                }
                return CySignalCreator.None;
            }
        }

        /// <summary>The signal's segment (made when it has none) of the canonical name.</summary>
        public CySigSeg pvt_GrabSigSeg(string canonicalName)
        {
            foreach (CySigSeg seg in m_sigSegs)
            {
                return seg;
            }
            return new CySigSeg(this);
        }

        /// <summary>Whether anything still holds the signal.</summary>
        public bool IsHeld
        {
            get { return m_creators.Count > 0; }
        }

        public bool IsHeldBy(CySignalCreator creator)
        {
            return m_creators.ContainsKey(creator);
        }
    }

    /// <summary>A segment of a signal: the connectables that carry its name.</summary>
    public class CySigSeg
    {
        private readonly List<ICyConnectable> m_connectables = new List<ICyConnectable>();

        internal CySigSeg(CySignal signal)
        {
            Signal = signal;
            signal.AddSigSeg(this);
        }

        public CySignal Signal { get; private set; }

        /// <summary>The signal's name as a net name (a bus is Name[left:right]).</summary>
        public GarreTecName FullName
        {
            get { return new GarreTecName(Signal.Name, GarreTecNameType.NETNAME); }
        }

        public IEnumerable<ICyConnectable> Connectables
        {
            get { return m_connectables; }
        }

        public void pvt_InsertConnectable(ICyConnectable connectable)
        {
            if (!m_connectables.Contains(connectable))
            {
                m_connectables.Add(connectable);
            }
        }

        /// <summary>The terminal of an instance carries the segment's name (through its shape).</summary>
        public void pvt_InsertTerminal(CyInstTerminal terminal)
        {
            if (terminal.Connectable != null)
            {
                pvt_InsertConnectable(terminal.Connectable);
            }
        }

        public void pvt_RemoveConnectable(ICyConnectable connectable)
        {
            m_connectables.Remove(connectable);
        }
    }

    /// <summary>A wire of a schematic: the owner of a wire shape.</summary>
    [CyTypeMapper]
    [Guid("0A8C6E2F-5B7D-4F9E-BC4A-7E6F8A0B1CD9")]
    [CySerializable(Version = 1)]
    public class CyWire : CyCrate
    {
        protected CyWire(CyArchiver ar) : base(ar)
        {
        }

        public CyWire(CyWireShape shape) : base(shape)
        {
        }

        /// <summary>A wire of the signal segment (none when null).</summary>
        public CyWire(CyWireShape shape, CySigSeg sigSeg) : base(shape)
        {
            SigSeg = sigSeg;
        }

        [CyNonSerializable]
        private CySigSeg m_sigSeg;

        public CySigSeg SigSeg
        {
            get { return m_sigSeg; }
            private set { m_sigSeg = value; }
        }

        protected CyWire(CyWire copy) : base(copy)
        {
        }

        public CyWireShape WireShape
        {
            get { return (CyWireShape)GdeShape; }
        }

        /// <summary>The wire is drawn in the preferences' styles again.</summary>
        public void SetupStyles()
        {
            WireShape.Invalidate();
        }

        public override ICyUndoObj CopyForUndo()
        {
            return new CyWire(this);
        }

        public override void AcceptOwner()
        {
            ((ICyConnectable)WireShape).AcceptConnectable();
        }

        public override void RejectOwner()
        {
            ((ICyConnectable)WireShape).RejectConnectable();
        }
    }

    /// <summary>
    /// An annotation that belongs to a boss shape (a wire or terminal): it moves with it, shows its
    /// name, and draws a line to it while selected.
    /// </summary>
    [CyTypeMapper]
    [Guid("1B9D7F3A-6C8E-4A0F-8D5B-8F7A9B1C2DEA")]
    [CySerializable(Version = 1)]
    public class CyAttachedAnnotation : CyAnnotation
    {
        [CyNonSerializable]
        private ICyBossShape m_boss;

        protected CyAttachedAnnotation(CyArchiver ar) : base(ar)
        {
        }

        public CyAttachedAnnotation(string text, PointF location, Font font, StringFormat format)
            : base(text, location, font, format)
        {
        }

        public CyAttachedAnnotation(string text, RectangleF bounds, Font font, StringFormat format)
            : base(text, bounds, font, format)
        {
        }

        public CyAttachedAnnotation(string text, PointF location, float size, FontFamily family, FontStyle style, StringFormat format)
            : base(text, location, size, family, style, format)
        {
        }

        [CyNonSerializable]
        private ICyTextFashionConsultant m_fashionConsultant;

        /// <summary>The shape whose font the annotation takes when it is updated from the preferences.</summary>
        public ICyTextFashionConsultant FashionConsultant
        {
            get { return m_fashionConsultant; }
            set { m_fashionConsultant = value; }
        }

        public override void UpdateFromPreferences()
        {
            base.UpdateFromPreferences();
            if (m_fashionConsultant != null)
            {
                FontSettings = m_fashionConsultant.GetFont();
            }
        }

        protected CyAttachedAnnotation(CyAttachedAnnotation src, ICyCloneHelper helper) : base(src, helper)
        {
        }

        [CyClonerV2]
        private CyAttachedAnnotation Cloner(ICyCloneHelper helper)
        {
            return new CyAttachedAnnotation(this, helper);
        }

        /// <summary>The shape the annotation belongs to.</summary>
        public ICyBossShape Boss
        {
            get { return m_boss; }
            set { m_boss = value; }
        }

        /// <summary>Lets go of the boss, which lets go of the annotation.</summary>
        public void DetachBoss()
        {
            ICyBossShape boss = m_boss;
            m_boss = null;
            if (boss != null && ReferenceEquals(boss.Peon, this))
            {
                boss.DetachPeon();
            }
        }

        /// <summary>Draws the line from the annotation to its boss.</summary>
        public void pvt_DrawOwnerLine(PaintEventArgs e)
        {
            if (m_boss == null)
            {
                return;
            }
            ICyShapePreferences prefs = EditorSupporter != null ? EditorSupporter.ShapePreference : GarreTecShapePreferences.ShapePreference;
            using (Pen pen = new Pen(prefs.OwnerLineColor, 0f))
            {
                pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                e.Graphics.DrawLine(pen, EditBounds.Center(), m_boss.OwnerLineCentroid);
            }
        }
    }
}
