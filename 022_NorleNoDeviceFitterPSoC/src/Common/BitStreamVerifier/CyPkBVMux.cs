/*
 * Models a multiplexer and a demultiplexer as chip resources built from wires. A mux owns one
 * output wire and a list of input wires, and a demux owns one input wire and a list of output
 * wires. Callers connect outside wires through AddInput and AddOutput, then setting Select joins
 * the chosen internal wire to the other side. Select changes nothing while IsEnabled is false.
 * Each accepted selection or enable change goes to the shared log through WriteInfo, so it appears
 * only when that log has info output turned on.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    [DebuggerDisplay("Name={Name}, Output={Output.Name}, IsEnabled={IsEnabled}")]
    class CyPkBVMux : CyPkBVChipResource
    {
        /// <summary>
        /// Internal input wires; the position of each wire in the list is the select value that
        /// picks it.
        /// </summary>
        private List<CyPkBVWire> m_inputs;
        private CyPkBVWire m_output;
        /// <summary>
        /// Last accepted select value; it starts at 0, but nothing is connected until Select is
        /// set.
        /// </summary>
        private int m_sel;
        private bool m_isEnabled;

        /* zero inputs constructor. sets output and inputs to null
        */
        public CyPkBVMux(CyLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
            // Starts with no inputs, so each input must come from AddInput(input) before it can be
            // selected.
            m_inputs = new List<CyPkBVWire>();
            m_output = new CyPkBVWire(this, "out", this.Log);
            m_sel = 0;
            this.m_isEnabled = true;
        }

        /* multiple input constructor
        *  creates numInputs input wire and one output wire.
        */
        public CyPkBVMux(CyLocation location, string name, int numInputs, CyPkBVLog log)
            : base(location, name, log)
        {
            m_inputs = new List<CyPkBVWire>();
            m_sel = 0;
            m_output = new CyPkBVWire(this, "out", this.Log);
            this.m_isEnabled = true;

            // add inputs
            for (int i = 0; i < numInputs; i++)
            {
                // Names run from in_0 to in_(numInputs-1), matching the indices that Select and
                // AddInput(input, idx) use.
                this.m_inputs.Add(new CyPkBVWire(this, "in_" + i, this.Log));
            }
        }

        /* AddInput
        *  Purpose: add an additional input
        */
        public void AddInput(CyPkBVWire input)
        {
            // create and connect
            CyPkBVWire thisInput = new CyPkBVWire(this, "in_" + m_inputs.Count, this.Log);
            // The caller's wire is not stored; it is connected to a new internal wire named after
            // the current count, so after a three-input constructor the next wire is in_3.
            thisInput.Connect(input);
            
            // add to the list
            this.m_inputs.Add(thisInput);            
        }

        /* AddInput (position)
        *  Purpose: add an additional input at a specific index
        */
        public void AddInput(CyPkBVWire input, int idx)
        {
            // create
            if (m_inputs[idx] == null)
            {
                // Only reached for a slot holding null; an index past the end of the list throws
                // from the List indexer instead of creating a wire.
                this.m_inputs[idx] = new CyPkBVWire(this, "in_" + idx, this.Log);
                Debug.Assert(m_inputs[idx] != null, "CyPkBVMux.AddInput(,idx) List index has to exist because inputs passed in are of a known length.  Mux input construction failed.");
            }
            // connect
            this.m_inputs[idx].Connect(input);
        }

        /* AddOutput
        *  Purpose: add a target wire for the mux's output
        */
        public void AddOutput(CyPkBVWire output)
        {
            // The mux keeps its single output wire and only adds a connection to the given target.
            m_output.Connect(output);
        }


        /* get/set select
        *  Purpose: set/retrieve the current selected input of a mux
        */
        public int Select
        {
            [DebuggerStepThrough]
            get 
            {
                return m_sel;
            }
            set
            {
                // A disabled mux ignores the new value, so Select keeps its previous value and no
                // connection is made.
                if (this.IsEnabled)
                {
                    m_sel = value;
                    // Example: setting Select to 2 joins the output wire to in_2.
                    m_output.Connect(m_inputs[m_sel]);
                    string msg = string.Format(CyPkBVResource.MuxSelectValue, m_sel, Name);
                    Log.WriteInfo(msg);
                }
            }
        }        

        /* get output
        */
        public CyPkBVWire Output
        {
            [DebuggerStepThrough]
            get 
            {
                return m_output;
            }
        }

        /* get all inputs
        *  Purpose: for logging
        */
        public List<CyPkBVWire> Inputs
        {
            [DebuggerStepThrough]
            get 
            {
                // Returns the live list, so changes made through it alter this mux.
                return m_inputs;
            }
        }

        public bool IsEnabled
        {
            [DebuggerStepThrough]
            get
            { 
                return m_isEnabled;
            }

            [DebuggerStepThrough]
            set
            {
                // Enabling or disabling adds or removes no connection; it only gates later Select
                // calls, and it is logged on every set, even when the value is unchanged.
                m_isEnabled = value;

                string enabled = (value) ? "Enabled" : "Disabled"; 
                string msg = string.Format("{0} {1}", enabled, Name);
                Log.WriteInfo(msg);
            }
        }
    }


    [DebuggerDisplay("Name={Name}, Input={Input.Name}, IsEnabled={IsEnabled}")]
    class CyPkBVDeMux : CyPkBVChipResource
    {
        private CyPkBVWire m_input;
        private List<CyPkBVWire> m_outputs;
        private int m_sel;
        private bool m_isEnabled;

        /* zero inputs constructor. 
        *  sets output and inputs to null
        */
        public CyPkBVDeMux(CyLocation location, string name, CyPkBVLog log)
                    : base(location, name, log)
        {
            // No input wire exists until the first AddInput creates it.
            m_input = null;
            m_sel = 0;

            m_outputs = new List<CyPkBVWire>();            
            this.m_isEnabled = true;
        }

        /* multiple input constructor
        *  creates numOutputs input wire and one output wire.
        */
        public CyPkBVDeMux(CyLocation location, string name, int numOutputs, CyPkBVLog log)
                    : base(location, name, log)
        {
            this.m_input = null;

            this.m_sel = 0;
            // Capacity matches the count, and the loop below fills every slot so that
            // AddOutput(output, idx) can reach indices 0 to numOutputs-1.
            m_outputs = new List<CyPkBVWire>(numOutputs);
            this.m_isEnabled = true;

            // add outputs
            for (int i = 0; i < numOutputs; i++)
            {
                this.m_outputs.Add(new CyPkBVWire(this, "out_" + i, this.Log));
            }
        }

        /* AddInput
        *  Purpose: add an additional input
        */
        public void AddInput(CyPkBVWire input)
        {
            if (m_input == null)
            {
                // Created once; later calls connect further outside wires to the same in wire.
                this.m_input = new CyPkBVWire(this, "in", this.Log);
            }
            m_input.Connect(input);        
        }

        /* AddOutput (position)
        *  Purpose: add an additional output at a specific index
        */
        public void AddOutput(CyPkBVWire output, int idx)
        {
            // create
            if (m_outputs[idx] == null)
            {
                // Only reached for a null slot; with the zero-output constructor the list is
                // empty, so any idx throws.
                this.m_outputs[idx] = new CyPkBVWire(this, "out_" + idx, this.Log);
                Debug.Assert(m_outputs[idx] != null, "CyPkBVDeMux.AddOutput(,idx) List index has to exist because inputs passed in are of a known length.  Mux input construction failed.");
            }
            // connect
            this.m_outputs[idx].Connect(output);
        }

        /* get/set select
        *  Purpose: set/retrieve the current selected input of a mux
        */
        public int Select
        {
            [DebuggerStepThrough]
            get
            {
                return m_sel;
            }
            set
            {
                if (this.IsEnabled)
                {
                    m_sel = value;
                    // Example: setting Select to 1 connects out_1 to the single input wire, which
                    // exists only after AddInput has run.
                    m_outputs[m_sel].Connect(m_input);
                    string msg = string.Format(CyPkBVResource.MuxSelectValue, m_sel, Name);
                    Log.WriteInfo(msg);
                }
            }
        }

        /* get input
        */
        public CyPkBVWire  Input
        {
            [DebuggerStepThrough]
            get
            {
                return m_input;
            }
        }

        /* get all outputs
        *  Purpose: for logging
        */
        public List<CyPkBVWire> Outputs
        {
            [DebuggerStepThrough]
            get
            {
                return m_outputs;
            }
        }

        public bool IsEnabled
        {
            [DebuggerStepThrough]
            get
            {
                return m_isEnabled;
            }

            [DebuggerStepThrough]
            set
            {
                m_isEnabled = value;

                string enabled = (value) ? "Enabled" : "Disabled";
                string msg = string.Format("{0} {1}", enabled, Name);
                Log.WriteInfo(msg);
            }
        }
    }
}
