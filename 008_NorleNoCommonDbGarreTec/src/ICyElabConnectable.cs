/*
 * Elaborated connectable with a name, terminal type, direction, buried-pin flag and a
 * DefaultVlogValue tested by HasDefaultVlogValue; SigSeg is get-only and SetSigSeg changes it.
 */
namespace NorleNo.Common.Db.GarreTec
{
    public interface ICyElabConnectable
    {
        GarreTecName Name { get; }

        CyTermType TermType { get; }

        CyTermDir Direction { get; }

        bool IsBuriedPin { get; }

        string DefaultVlogValue { get; }

        bool HasDefaultVlogValue { get; }

        CyElabSigSeg SigSeg { get; }

        void SetSigSeg( CyElabSigSeg seg );

        bool IsSchematicTerm { get; }

        CyElabSchematicTerm AsSchematicTerm { get; }

        bool IsInstTerm { get; }

        CyElabInstTerm AsInstTerm { get; }
    }
}
