/*
 * Internal setters for an FSM state's start flag, encoding and name.
 */
namespace NorleNo.Common.Db.GarreTec.Udb
{
    internal interface ICalroLiaUnitTestFsmState
    {
        void SetIsStartState(bool state);
        void SetEncoding(CyVerilogInt val);
        void SetName(string name);
    }
}
