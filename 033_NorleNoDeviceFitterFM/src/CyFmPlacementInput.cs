/*
 * Bundles everything one placement run reads: the rules that accept or reject a cell at a block,
 * the chip's blocks, the mapped design's cells, the user-fixed cell-name-to-location pairs and the
 * message manager for warnings and errors. Each field is set once by the constructor.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;


namespace NorleNo.Device.FitterFM
{
    internal class CyFmPlacementInput
    {
        public readonly ICyFmPlacementRules Rules;
        public readonly ICyFmBlockProvider Chip;
        public readonly CyFmMappedDesign Design;
        public readonly ICollection<KeyValuePair<string, CyFmBlockLocation>> FixedPlacements;
        public readonly CyStsMsgMgr MsgMgr;

        public CyFmPlacementInput(ICyFmPlacementRules rules, ICyFmBlockProvider chip, CyFmMappedDesign design,
            ICollection<KeyValuePair<string, CyFmBlockLocation>> fixedPlacements, CyStsMsgMgr msgMgr)
        {
            Rules = rules;
            Chip = chip;
            Design = design;
            FixedPlacements = fixedPlacements;
            MsgMgr = msgMgr;
        }
    }
}
