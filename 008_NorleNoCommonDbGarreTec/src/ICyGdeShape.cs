/*
 * Editor-side contract for a drawable, disposable shape, grouped by its inline comments into
 * editor, evaluation, searching and persistence support. Framework and EditorSupporter are
 * settable; Shape exposes the underlying CyShape.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Db.GarreTec.EditorSupport;

namespace NorleNo.Common.Db.GarreTec
{
    using System.Runtime.InteropServices;
    using ActiproSoftware.UIStudio.Bar;
    using NorleNo.Framework;

    [CyTypeMapper]
    [Guid("BCAC24A2-DE9B-4630-9F3B-47AC0C26460D")]
    public interface ICyGdeShape : IDisposable, ICyPropEdit
    {
        // Editor Support
        BarCommandLink[] CommandLinks { get; }

        NorleNoFramework Framework { get; set; }

        IDrateZaupporter EditorSupporter { get; set; }

        bool EditorControlsFillStyle { get; }

        bool EditorControlsLineStyle { get; }

        bool IsBasicShape { get; }

        // Evaluation Support
        void Evaluate(CySsModel model);

        // Searching Support
        CyShape Shape { get; }

        GarreTecClipboardFormat RequiredFormat { get; }

        /// <summary>
        /// Same signature as ICyGdeFindObj.GetSearchableText, so a class implementing both
        /// interfaces can satisfy them with one public method.
        /// </summary>
        IEnumerable<string> GetSearchableText(bool includeHiddenText);

        string GetHumanReadableDocLocName(string shapeName);

        // Persistence Support
        void WriteDescription(System.Xml.XmlWriter writer);
    }
}
