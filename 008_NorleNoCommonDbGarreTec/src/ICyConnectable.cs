/*
 * Contract for connectable items on a sheet, which callers classify through the Is… flags and, for
 * the terminal case, AsTerminal. It is itself an IEnumerable of ICyConnectable, so a foreach over
 * one yields further connectables, while GetScrumEnumerator gives a second, separate enumeration.
 * Geometry comes from Point1, Point2 and Box; the connection markers IsDot1, IsDot2 and
 * IsConnected are settable.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    [CyTypeMapper]
    [Guid("14C41855-C8DA-492a-9AED-AAD821BAC537")]
    public interface ICyConnectable : IEnumerable<ICyConnectable>
    {
        bool Visible { get; }

        CyConnType ConnType { get; }

        bool IsConnectable { get; }

        CyTermDir TermDir { get; }

        CyTermType TermType { get; }

        bool IsTerminal { get; }

        bool IsWire { get; }

        bool IsSheetConn { get; }

        bool IsInstTerm { get; }

        bool IsSchematicTerm { get; }

        CyTerminal AsTerminal { get; }

        CySheet Sheet { get; }

        string ShapeName { get; }

        PointF Point1 { get; }

        PointF Point2 { get; }

        CyBox Box { get; }

        bool IsDot1 { get; set; }

        bool IsDot2 { get; set; }

        bool IsConnected { get; set; }

        string EffectiveName { get; }

        /// <summary>
        /// EffectiveName is get-only in this interface; pvt_SetEffectiveName is the way this
        /// interface lets it change.
        /// </summary>
        void pvt_SetEffectiveName( string name );

        string StickyAutoName { get; set; }

        GarreTecName UserName { get; }

        void AcceptConnectable();

        void RejectConnectable();

        void ChangedConnectable();

        void pvt_CleanConnectInfo();

        void pvt_CleanNeighbors();

        object pvt_ConnNode { get; }

        IEnumerator<ICyConnectable> GetScrumEnumerator();
    }
}
