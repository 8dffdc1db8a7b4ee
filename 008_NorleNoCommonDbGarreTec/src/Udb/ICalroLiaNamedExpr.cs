namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is a named expression, such as a microsequencer
    // variable or a FSM state name and expression
    public interface ICalroLiaNamedExpr : ICalroLiaExpr
    {
        GarreTecName Name { get; }
        /// <summary>
        /// Renames go through SetName, as with other named items.
        /// </summary>
        void SetName(string name);
    }
}
