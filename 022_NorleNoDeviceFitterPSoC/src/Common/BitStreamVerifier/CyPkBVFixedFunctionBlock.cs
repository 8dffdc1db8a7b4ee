/*
 * Base model of a fixed-function block in the bitstream verifier. It owns named input, output and
 * bidirectional jacks, each wired to a model wire, and maps them to the device block's jacks by
 * name. It pushes signals out through its output and bidirectional jacks and checks signals at its
 * input and bidirectional jacks. VerifySignals reads each input jack's mapped device jack, so
 * MapJacks has to come before it. ProcessBitstream and VerifyConfig are virtual defaults that do
 * little on their own.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Diagnostics;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    [DebuggerDisplay("Name={Name}")]
    internal class CyPkBVFixedFunctionBlock : CyPkBVChipResource
    {
        public CyPkBVFixedFunctionBlock(CyPkFFBLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            // CreateJacks is virtual and called from the base constructor, so an override runs
            // before the derived class's constructor body.
            CreateJacks();

            m_isJackOwner = true;
        }

        virtual public void CreateJacks()
        {
            m_ijacks = new CyDictionary<string, CyPkBVJack>();
            m_ojacks = new CyDictionary<string, CyPkBVJack>();
            m_bijacks = new CyDictionary<string, CyPkBVJack>();
        }
        
        /// <summary>
        /// The jack is wired through ConnectIndirect before it is stored under its name.
        /// </summary>
        virtual public void AddOutputJack(string jackName, CyPkBVWire wire)
        {
            CyPkBVJack jack = new CyPkBVJack(this, jackName, CyDirection.OUTPUT, Log);            
            ConnectIndirect(jack, wire);            
            m_ojacks.Add(jackName, jack);
        }

        virtual public void AddInputJack(string jackName, CyPkBVWire wire)
        {
            CyPkBVJack jack = new CyPkBVJack(this, jackName, CyDirection.INPUT, Log);
            ConnectIndirect(jack, wire);
            m_ijacks.Add(jackName, jack);
        }

        /// <summary>
        /// The base version ignores the section and only marks the block as utilized.
        /// </summary>
        virtual public CyErr ProcessBitstream(CyConfigBitsSection section)
        {
            // by default this will be flaged as utilized if there is a bitstream associated with it.
            m_isUtilized = true;
            return CyErr.Ok;
        }

        /// <summary>
        /// Device jacks are matched by NameTag: INPUT jacks against the input dictionary, and jacks
        /// of any other direction against the output dictionary. An unmatched jack only logs a
        /// warning and leaves no model jack mapped for it.
        /// </summary>
        public override void MapJacks(CyCarrier ffb)
        {
            this.m_box = ffb as CyPkFixedFunctionBlockBox;
            foreach (CyJack jack in m_box)
            {
                CyDictionary<string, CyPkBVJack> jacks = null;
                if (jack.Direction == CyDirection.INPUT)
                {
                    jacks = m_ijacks;
                }
                else
                {
                    jacks = m_ojacks;
                }
                CyPkBVJack bvJack = null;
                if (!jacks.TryGetValue(jack.NameTag, out bvJack))
                {
                    string msg = string.Format(CyPkBVResource.JackNotFound, jack.Name, this.Name);
                    this.Log.WriteWarning(msg);
                }
                else
                {
                    bvJack.Jack = jack;
                }
            }
        }

       
        /// <summary>
        /// If the wire already has a jack, a new intermediate wire named ffb is connected to it and
        /// this jack attaches to that wire instead of the original one.
        /// </summary>
        protected void ConnectIndirect(CyPkBVJack jack, CyPkBVWire wire)
        {
            if (wire.ConnectedJack != null)
            {
                CyPkBVWire downStreamWire = CyPkBVWire.CreateIntermediateWire(this, "ffb", Log);
                downStreamWire.Connect(wire);
                jack.Connect(downStreamWire);
            }
            else
            {
                jack.Connect(wire);
            }
        }

        public CyErr PropagateSignals()
        {
            CyErr err = CyErr.Ok;
            // Output jacks are propagated before bidirectional ones, and the first failing jack
            // ends the call with its error.
            foreach (CyPkBVJack jack in m_ojacks.Values)
            {
                err = jack.PropagateSignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }

            foreach (CyPkBVJack jack in m_bijacks.Values)
            {
                err = jack.PropagateSignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }

            return err;
        }

        public virtual CyErr VerifySignals()
        {
            CyErr err = CyErr.Ok;
            // Input jacks whose device jack carries no signal are skipped, but reading jack.Jack
            // assumes MapJacks mapped every input jack. Bidirectional jacks are verified without
            // that check.
            foreach (CyPkBVJack jack in m_ijacks.Values)
            {
                if (jack.Jack.Signal != null)
                {
                    err = jack.VerifySignal();
                    if (err.IsNotOk)
                    {
                        return err;
                    }
                }
            }

            foreach (CyPkBVJack jack in m_bijacks.Values)
            {
                err = jack.VerifySignal();
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            return err;
        }

        public virtual CyErr VerifyConfig()
        {
            return CyErr.Ok;
        }

        public CyDictionary<string, CyPkBVJack> IJacks
        {
            get { return m_ijacks; }
        }

        public CyDictionary<string, CyPkBVJack> OJacks
        {
            get { return m_ojacks; }
        }

        protected CyDictionary<string, CyPkBVJack> m_ijacks;
        protected CyDictionary<string, CyPkBVJack> m_ojacks;
        /// <summary>
        /// Created empty by CreateJacks; nothing in this class adds to it.
        /// </summary>
        protected CyDictionary<string, CyPkBVJack> m_bijacks;

        protected CyPkFixedFunctionBlockBox m_box;


    }
    
}
