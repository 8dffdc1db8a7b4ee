/*
 * Holds an HDL name together with its source kind and whether it may appear in expressions; all
 * three values are fixed by the constructor.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    public class CalroLiaHdlName
    {
        public GarreTecName Name { get; private set; }
        public CalroLiaNameSrc Src { get; private set; }
        public bool IsValidForExpr { get; private set; }

        public CalroLiaHdlName(GarreTecName name, CalroLiaNameSrc src, bool validForExpr)
        {
            Name = name;
            Src = src;
            IsValidForExpr = validForExpr;
        }
    }
}
