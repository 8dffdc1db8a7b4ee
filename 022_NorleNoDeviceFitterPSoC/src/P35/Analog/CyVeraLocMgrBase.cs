/*
 * Keeps a fixed table of analog routing places and links each place to a graph node, a bridge
 * route, a usage state and an owner string, all held in parallel arrays indexed by the integer
 * value of CyVeraPlace. The constructor fills the name table and the GUID lookup and allocates the
 * per-place arrays. Initialize then walks the hypergraph and stores each node whose name equals a
 * table entry. Lookups run both ways: place to name, node, bridge, usage or owner by indexing, and
 * name, GUID or node back to place by search, with ZZZ returned when nothing matches. Initialize
 * must run before the node lookups return anything but null.
 */
using System.Collections.Generic;
using System;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    /// <summary>
    /// PlaceUsage lists the states a place can be in; NONE is an alias of FREE, so both are 0,
    /// which is also the value every slot of a new usage array starts with.
    /// </summary>
    internal class CyVeraLocMgrBase
    {
        //***********************************************

        public enum PlaceUsage { FREE, NET, MUX, USER, NONE = FREE };

        //----------------------------------

        protected const int PLACE_COUNT = 54;

        /// <summary>
        /// Index i holds the name of place i; the table's 54 entries match PLACE_COUNT, so the name
        /// lookups and the per-place arrays share one index space. Names must be distinct, because
        /// NameToPlace returns the first match.
        /// </summary>
        protected string[] m_placeToName ;
        /// <summary>
        /// Filled by PopulatePlaceToNode; a slot stays null when no graph node carries that place's
        /// name.
        /// </summary>
        protected CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>[] m_placeToNode;
        /// <summary>
        /// The constructor only allocates this array and nothing in this class writes to it, so
        /// PlaceToBridge returns null for a place until a route is stored through this protected
        /// field.
        /// </summary>
        protected CyVeraRoute[] m_placeToBridge;

        /// <summary>
        /// Indexed by the integer value of PlaceUsage, so FREE, NET, MUX and USER map in order to
        /// the four names; a fifth usage value would index past the end.
        /// </summary>
        protected string[] m_usageToName;

        /// <summary>
        /// Keys are compared with the default string comparer, so a lookup matches only the exact
        /// text and letter case of a stored GUID.
        /// </summary>
        protected Dictionary<string, CyVeraPlace> m_mapGuidToPlace;
        /// <summary>
        /// Every place starts as FREE because the new array is zero-filled.
        /// </summary>
        protected PlaceUsage[] m_placeUsage;
        /// <summary>
        /// Every entry starts null, so Owner returns null for a place whose owner was never set.
        /// </summary>
        protected string[] m_placeOwner;
        protected int m_usageErrors = 0;

        /// <summary>
        /// The routing hypergraph whose nodes PopulatePlaceToNode matches against the name table.
        /// </summary>
        private CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> m_arg;

        //**********************************************************

        public CyVeraLocMgrBase(CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arg)
        {
            m_arg = arg;
            // The order here defines the place index: entry i is the name of (CyVeraPlace)i, so
            // inserting or moving a line shifts every later place. For example, "Location AGL[0]"
            // sits at index 2.
            m_placeToName = new string[] {
                "Location AmuxbusL",	// Amuxbus[0]
                "Location AmuxbusR",	// Amuxbus[1]
                "Location AGL[0]",	    // AG[0]
                "Location AGL[1]",	    // AG[1]
                "Location AGL[2]",	    // AG[2]
                "Location AGL[3]",	    // AG[3]
                "Location AGL[4]",	    // AG[4]
                "Location AGL[5]",	    // AG[5]
                "Location AGL[6]",	    // AG[6]
                "Location AGL[7]",	    // AG[7]
                "Location AGR[0]",	    // AG[0]
                "Location AGR[1]",	    // AG[1]
                "Location AGR[2]",	    // AG[2]
                "Location AGR[3]",	    // AG[3]
                "Location AGR[4]",	    // AG[4]
                "Location AGR[5]",	    // AG[5]
                "Location AGR[6]",	    // AG[6]
                "Location AGR[7]",	    // AG[7]
                "Location Amuxbus",	    // Amuxbus
                "Location AG[0]",	    // AG[0]
                "Location AG[1]",	    // AG[1]
                "Location AG[2]",	    // AG[2]
                "Location AG[3]",	    // AG[3]
                "Location AG[4]",	    // AG[4]
                "Location AG[5]",	    // AG[5]
                "Location AG[6]",	    // AG[6]
                "Location AG[7]",	    // AG[7]
                "Location abusl0",	    // P2[0]/AMUX[0]
                "Location abusl1",	    // P2[1]/AMUX[1]
                "Location abusl2",	    // P2[2]/AMUX[2]
                "Location abusl3",	    // P2[3]/AMUX[3]
                "Location abusr0",	    // P3[0]/AMUX[4]
                "Location abusr1",	    // P3[1]/AMUX[5]
                "Location abusr2",	    // P3[2]/AMUX[6]
                "Location abusr3",	    // P3[3]/AMUX[7]
                "Location abus0",	    // AMUX[0]
                "Location abus1",	    // AMUX[1]
                "Location abus2",	    // AMUX[2]
                "Location abus3",	    // AMUX[3]
                "Location IDAC0_hi",	// IDAC_HI[0]
                "Location IDAC1_hi",	// IDAC_HI[1]
                "Location IDAC2_hi",	// IDAC_HI[2]
                "Location IDAC3_hi",	// IDAC_HI[3]
                "VRef Block Vdda",	    // V_ss
                "VRef Block Vdda/2",	// V_10
                "Location vref6",	    // vref_6
                "VRef Block Sar Vdda",	// V_SS_1
                "VRef Block Sar Vdda/2",// V_10_1
                "SAR0 vref",	        // V_10_2
                "SAR1 vref",	        // V_10_3
                "VRef Block 1.024v",	// V_10_4
                "VRef Block 0.256v",    // V_10_5
                "Automatic Location",
                "Invalid Location",
                };

            m_usageToName = new string[] { "Free", "Signal", "Mux", "Reserved" };

            // This map is for getting the place from a GUID.
            m_mapGuidToPlace = new Dictionary<string, CyVeraPlace>();
            // Add throws if a key repeats, so each GUID here must be distinct. Only the bus, AG,
            // abus and IDAC places get a GUID; the VRef and SAR entries of the name table have
            // none, and GuidToPlace returns ZZZ for them.
            m_mapGuidToPlace.Add("5EB32E90-88C3-4d0f-8294-C4FCE73C6495", CyVeraPlace.Auto);
            m_mapGuidToPlace.Add("ECB2CB7E-4E44-4cf8-B066-7EB6C9177158", CyVeraPlace.AmuxBusL);
            m_mapGuidToPlace.Add("CB515D77-AAA3-4686-A6D2-4E89635EA052", CyVeraPlace.AmuxBusR);
            m_mapGuidToPlace.Add("7B83A77E-B9DC-45c7-84D4-71697F97203C", CyVeraPlace.AGL0);
            m_mapGuidToPlace.Add("408FFB4E-ADCB-4719-91D5-5C69839AF5E4", CyVeraPlace.AGL1);
            m_mapGuidToPlace.Add("22672ADB-F0E5-4d07-B1F3-FDDE4FF75473", CyVeraPlace.AGL2);
            m_mapGuidToPlace.Add("901E5D49-5CB8-42cc-84D2-2C92243CCFA6", CyVeraPlace.AGL3);
            m_mapGuidToPlace.Add("7193A738-480A-43cc-B1D6-3BF92EB75F4F", CyVeraPlace.AGL4);
            m_mapGuidToPlace.Add("351A76C8-883D-4ad3-831D-8E7B04666FCB", CyVeraPlace.AGL5);
            m_mapGuidToPlace.Add("285C9552-5AC7-4226-8B4D-9E0422D254C5", CyVeraPlace.AGL6);
            m_mapGuidToPlace.Add("B36CB33E-F08B-4185-A02F-B780E8D40670", CyVeraPlace.AGL7);
            m_mapGuidToPlace.Add("3BECFF17-1700-4a64-B106-A86A50FC5D99", CyVeraPlace.AGR0);
            m_mapGuidToPlace.Add("DF58B3BA-14BB-47a7-B214-6FAC1C138DE3", CyVeraPlace.AGR1);
            m_mapGuidToPlace.Add("2169FBA3-96F0-4444-8C7F-F4511E3922D9", CyVeraPlace.AGR2);
            m_mapGuidToPlace.Add("5A17D341-1B9E-4e65-A9A0-4D8CE295365F", CyVeraPlace.AGR3);
            m_mapGuidToPlace.Add("36ECA65A-66B9-4b13-A2CB-26B9C138B52A", CyVeraPlace.AGR4);
            m_mapGuidToPlace.Add("333A7203-CB72-4e00-85B1-C16890FDB4AD", CyVeraPlace.AGR5);
            m_mapGuidToPlace.Add("AC2BD68F-653C-4cee-AB8D-D2961D87242F", CyVeraPlace.AGR6);
            m_mapGuidToPlace.Add("5C64DACA-5213-4963-84E6-F630C56DC630", CyVeraPlace.AGR7);
            m_mapGuidToPlace.Add("01183C71-A4AF-4703-8180-E36813D914A2", CyVeraPlace.AmuxBus);
            m_mapGuidToPlace.Add("1F322E1E-3D02-47d5-A75E-1E7A998E489C", CyVeraPlace.AG0);
            m_mapGuidToPlace.Add("0FFD3841-F45B-4fa3-9C15-FEF9D468081A", CyVeraPlace.AG1);
            m_mapGuidToPlace.Add("8BDCAD22-CC41-47e8-9455-5FD8C80E924C", CyVeraPlace.AG2);
            m_mapGuidToPlace.Add("7F31D532-B279-431f-A046-07C3728F308E", CyVeraPlace.AG3);
            m_mapGuidToPlace.Add("1105D274-637A-4049-A0FB-1A07F414BF8D", CyVeraPlace.AG4);
            m_mapGuidToPlace.Add("BA7D2C0D-6D63-4a32-8EFF-9BBB6CF32117", CyVeraPlace.AG5);
            m_mapGuidToPlace.Add("6E2AAFF3-5C0A-47eb-A1BE-51127D07C1A8", CyVeraPlace.AG6);
            m_mapGuidToPlace.Add("075F45C0-50E9-4a25-BE2B-085F858560CB", CyVeraPlace.AG7);
            m_mapGuidToPlace.Add("8F0DED57-7685-40d2-BA55-3A21A2F5B27B", CyVeraPlace.abusL0);
            m_mapGuidToPlace.Add("58EDBE38-8752-48de-9177-34A2D120FD5C", CyVeraPlace.abusL1);
            m_mapGuidToPlace.Add("D00C23B6-F144-484f-9C68-820361CCC702", CyVeraPlace.abusL2);
            m_mapGuidToPlace.Add("616BC63E-7047-45fa-AB73-E1B2A9EE3F81", CyVeraPlace.abusL3);
            m_mapGuidToPlace.Add("FF72FEB2-8B95-45b5-AF11-0871AB11740C", CyVeraPlace.abusR0);
            m_mapGuidToPlace.Add("C4AC0506-AB93-4b15-9B1B-58998DF57933", CyVeraPlace.abusR1);
            m_mapGuidToPlace.Add("51E612B0-00C5-4a8c-921A-6FD14FB9A8F2", CyVeraPlace.abusR2);
            m_mapGuidToPlace.Add("CFD488AA-D6DF-4a50-9337-EC30336A27BD", CyVeraPlace.abusR3);
            m_mapGuidToPlace.Add("347CDB8F-2717-41ab-98CE-0EECC33A96B7", CyVeraPlace.abus0);
            m_mapGuidToPlace.Add("C0EC0B37-8A80-4043-8BAC-500E236255C1", CyVeraPlace.abus1);
            m_mapGuidToPlace.Add("A318099F-D0C9-45c3-8BC4-8EAC35C055DB", CyVeraPlace.abus2);
            m_mapGuidToPlace.Add("792D96B8-EEEA-43a7-90CE-3CE3CB14EC4E", CyVeraPlace.abus3);
            m_mapGuidToPlace.Add("05247F8C-721B-4324-9553-1D8E8A389AFF", CyVeraPlace.IDAC0_hi);
            m_mapGuidToPlace.Add("271C83CC-5A0A-4f47-B4EC-E4E310E9B5E6", CyVeraPlace.IDAC1_hi);
            m_mapGuidToPlace.Add("E0B4232F-E5DD-454d-BE80-B97746D9EC78", CyVeraPlace.IDAC2_hi);
            m_mapGuidToPlace.Add("9040B678-819A-46e0-B5C5-462418F0D8A6", CyVeraPlace.IDAC3_hi);

            // All four per-place arrays are sized by PLACE_COUNT, so any index that is valid for
            // the name table is also valid for them.
            m_placeToNode = new CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>[PLACE_COUNT];
            m_placeToBridge = new CyVeraRoute[PLACE_COUNT];
            m_placeUsage = new PlaceUsage[PLACE_COUNT];
            m_placeOwner = new string[PLACE_COUNT];
        }

        //**********************************************************

        public void Initialize()
        {
            // Must run after construction and before PlaceToNode or NodeToPlace, because the node
            // table holds only nulls until then. Calling it again rewrites the same slots from the
            // graph's current nodes.
            PopulatePlaceToNode();
        }

        //**********************************************************

        public string PlaceToName(CyVeraPlace loc)
        {
            // Casts the place to its index; a value outside 0 to 53 throws
            // IndexOutOfRangeException instead of returning a default.
            return m_placeToName[(int)loc];
        }

        //--------------------------------------

        public CyVeraPlace NameToPlace(string name)
        {
            // Linear search using exact, case-sensitive string equality. For example, "Location
            // AGL[0]" gives 2, which is cast back to (CyVeraPlace)2.
            int i = Array.IndexOf(m_placeToName, name);
            // Any name not in the table, null included, maps to ZZZ instead of failing.
            if (i < 0)
                i = (int)CyVeraPlace.ZZZ;
            return (CyVeraPlace)i;
        }

        // ----------------------------------------

        public CyVeraPlace GuidToPlace(string name)
        {
            CyVeraPlace place;

            // Unknown GUIDs, and known ones written in different letter case, fall through to ZZZ;
            // a null argument makes TryGetValue throw ArgumentNullException.
            if (m_mapGuidToPlace.TryGetValue(name, out place))
                return place;

            return CyVeraPlace.ZZZ;
        }

        //----------------------------------------

        public CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> PlaceToNode(CyVeraPlace loc)
        {
            // Returns null for a place whose node was not found, and for every place before
            // Initialize.
            return m_placeToNode[(int)loc];
        }

        // ----------------------------------

        public CyVeraPlace NodeToPlace(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node)
        {
            // A linear scan comparing with Equals over all 54 slots; a node that
            // PopulatePlaceToNode did not store maps to ZZZ.
            int i = Array.IndexOf(m_placeToNode, node);
            if (i < 0)
                i = (int)CyVeraPlace.ZZZ;
            return (CyVeraPlace)i;
        }

        //-----------------------------------------

        public CyVeraRoute PlaceToBridge(CyVeraPlace place)
        {
            return m_placeToBridge[(int)place];
        }

        //**********************************************************

        public string UsageToName(PlaceUsage usage)
        {
            // NONE shares index 0 with FREE, so it also returns "Free".
            return m_usageToName[(int)usage];
        }

        //-----------------------------------------

        public PlaceUsage Usage(CyVeraPlace loc)
        {
            return m_placeUsage[(int)loc];
        }

        //-----------------------------------------

        public bool IsUsed(CyVeraPlace loc)
        {
            // NONE also counts as free here, because it equals FREE.
            return (Usage(loc) != PlaceUsage.FREE);
        }

        //-----------------------------------------

        public string Owner(CyVeraPlace loc)
        {
            return m_placeOwner[(int)loc];
        }

        //**********************************************************

        private void PopulatePlaceToNode()
        {
            int leftover = PLACE_COUNT;
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in m_arg.Nodes)
            {
                // A node counts only if its data name equals a table name exactly; all other graph
                // nodes are ignored.
                CyVeraPlace place = NameToPlace(node.Data.Name);
                if (place != CyVeraPlace.ZZZ)
                {
                    // If two nodes share a table name, the one enumerated later overwrites the
                    // earlier one.
                    m_placeToNode[(int)place] = node;
                    leftover--;
                }
            }
        }
    }
}
