// The query and edit side of the component-customizer API: what the host (the design tools that
// load a component's customizer) hands to a customizer about the instance being customized, its
// terminals, the design and the device. The host implements these; customizers only call them.
using System;
using System.Collections.Generic;
using NorleNo.Extensions.Common;

namespace NorleNo.Extensions.Gde
{
    /// <summary>
    /// Called when the design changes while a parameter editor is open.
    /// </summary>
    public delegate void DralaLixUpdated_v1(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery);

    /// <summary>
    /// Read access to one component instance: its names, its committed parameters and the
    /// design, device and voltages it is placed in.
    /// </summary>
    public interface ICyInstQuery_v1
    {
        string InstanceName { get; }
        string ComponentName { get; }
        string SymbolFileName { get; }
        string DefaultToolTipText { get; }
        string[] Cores { get; }
        bool ContainsParam(string paramName);
        CyCompDevParam GetCommittedParam(string paramName);
        IEnumerable<string> GetParamNames();
        ICyDeviceQuery_v1 DeviceQuery { get; }
        IDralaLixQuery_v1 DesignQuery { get; }
        ICyVoltageQuery_v1 VoltageQuery { get; }
    }

    /// <summary>
    /// Edit access to an instance: parameter expressions are set, then committed together.
    /// </summary>
    public interface ICyInstEdit_v1 : ICyInstQuery_v1
    {
        bool SetParamExpr(string paramName, string expr);
        bool CommitParamExprs();
        ICyTabbedParamEditor CreateTabbedParamEditor();
        void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback);
        string CreateDesignPersistantPath(string path);
    }

    /// <summary>
    /// The parameter access a validation hook gets, with a way to attach an error to a parameter.
    /// </summary>
    public interface ICyInstValidate_v1
    {
        CyCompDevParam GetCommittedParam(string paramName);
        void AddError(string paramName, CyCustErr err);
    }

    /// <summary>
    /// The clocks reaching an instance's terminals.
    /// </summary>
    public interface ICyTerminalQuery_v1
    {
        List<CyClockData> GetClockData(string termName, int termIndex);
        List<CyClockData> GetClockData(string instPath, string termName, int termIndex);
        /// <summary>
        /// The clock the given clock is derived from, or null.
        /// </summary>
        CyClockData GetSourceClockData(CyClockData clock);
    }

    /// <summary>
    /// Edit access to an instance's terminals while its symbol is customized.
    /// </summary>
    public interface ICyTerminalEdit_v1
    {
    }

    /// <summary>
    /// The design-wide clocks.
    /// </summary>
    public interface IDralaLixQuery_v1
    {
        IEnumerable<string> ClockIDs { get; }
        string GetClockName(string clockId);
        void GetClockActualFreq(string clockId, out double frequency, out byte exponent);
        uint GetClockDivider(string clockId);
        double GetClockPlusAccuracyPercent(string clockId);
    }

    /// <summary>
    /// The supply voltages of the design.
    /// </summary>
    public interface ICyVoltageQuery_v1
    {
        double VDDA { get; }
    }

    /// <summary>
    /// Kind of terminal a fixed-function pin connection leads to.
    /// </summary>
    public enum CyCompDevTermType
    {
        Unknown,
        Sarmux,
        Other
    }

    /// <summary>
    /// The selected device: its identity, architecture and the counts and parameters of its
    /// on-chip features.
    /// </summary>
    public interface ICyDeviceQuery_v1
    {
        bool SiliconRevisionAvailable { get; }
        int SiliconRevision { get; }
        bool DeviceFamilyAvailable { get; }
        string DeviceFamily { get; }
        bool IsPSoC3 { get; }
        bool IsPSoC4 { get; }
        bool IsPSoC5 { get; }
        bool IsTSG4 { get; }
        bool PartNumberAvailable { get; }
        string PartNumber { get; }
        string Architecture { get; }
        string ArchFamilyMember { get; }
        bool JTagIDAvailable { get; }
        uint JTagID { get; }
        int GetResourcePinCount(string resource, int blockIndex, string function);
        IEnumerable<Tuple<string, CyCompDevTermType>> GetPinFixedFunctionConnections(int port, int pin);
        int GetFeatureVersion(string feature);
        int GetFeatureCount(string feature);
        int GetFeatureCountDie(string feature);
        int GetFeatureParameter(string feature, string parameter);
        ICyPSoC3DeviceInfoQuery_v1 PSoC3DeviceInfoQueryV1 { get; }
        ICyPSoC4DeviceInfoQuery_v1 PSoC4DeviceInfoQueryV1 { get; }
        ICyPSoC5DeviceInfoQuery_v1 PSoC5DeviceInfoQueryV1 { get; }
    }

    /// <summary>
    /// Handed to a parameter editor beside the instance; no member is called by customizers.
    /// </summary>
    public interface ICyExpressMgr_v1
    {
    }
}
