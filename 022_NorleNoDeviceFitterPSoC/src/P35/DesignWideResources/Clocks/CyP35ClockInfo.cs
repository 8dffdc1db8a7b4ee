/*
 * Holds one clock's settings for a design-wide resource editor, including synchronisation with the
 * bus clock, placement, domain choice and a persisted format version, together with the clock's
 * current error and warning. Derived clock kinds supply the abstract rules and solving; a solve
 * runs PerformSolve_v1 or PerformSolve_v2, then UpdateCalculatedAccuracy, then refreshes the
 * cached source name. CheckDRCs implementations call the DRC_ helpers, which read other clocks
 * through CyP35ClockModel and record results with SetError or SetWarning. Properties are written
 * with PopulateConfigDict and read back with InitializeFromConfigDict, which selects fields by
 * scope and derive type.
 */
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using InfoCollection = System.Collections.Generic.IEnumerable<NorleNo.Device.FitLib.DesignWideResources.Clocks.ICyClockInfoProperty>;
using System.Text;
using System.Collections.Generic;
using System.Diagnostics;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    /// <summary>
    /// Abstract base for the clock kinds; the debugger shows each instance through ToString, which
    /// summarises name, enabled state, error or frequencies, and divider.
    /// </summary>
    [DebuggerDisplay("{ToString()}")]
    public abstract class CyP35ClockInfo : CyClockInfo
    {
        /// <summary>
        /// Keys under which the properties created in the constructors are stored in and read from
        /// a clock's config dictionary.
        /// </summary>
        private const string CLK_KEY_VERSION = "clock_version";
        private const string CLK_KEY_SYNC_WITH_MASTER = "sync_with_bus_clk";
        private const string CLK_KEY_DOMAIN = "domain";
        private const string CLK_KEY_PLACEMENT = "placement";
        private const string CLK_KEY_USER_SET_DOMAIN = "user_set_domain";
        /// <summary>
        /// Clock ids that are looked up in the model: one by the IMO doubler check, the other by
        /// every check that compares against the bus (master) clock.
        /// </summary>
        private const string IMO_CLK_ID = "CEF43CFB-0213-49b9-B980-2FFAB81C5B47";
        private const string BUS_CLK_ID = "61737EF6-3B74-48f9-8B91-F7473A442AE7";
        /// <summary>
        /// Version written for newly created clocks; FixupDWRDataBeforeLoading also leaves the
        /// version property at v1 once loading fixups have run.
        /// </summary>
        protected const CyClockInfoDWRVersion CurrentClockVersion = CyClockInfoDWRVersion.v1;

        /// <summary>
        /// Format version of the persisted clock data; FixupDWRDataBeforeLoading passes the stored
        /// value to derived classes so they can adjust older dictionaries.
        /// </summary>
        protected enum CyClockInfoDWRVersion
        {
            v0,
            v1      // clock version 1
        };

        /// <summary>
        /// Signatures match the instance SetError and SetWarning methods, so the static DRC_
        /// helpers can report through them; a null delegate makes a helper only return its result.
        /// </summary>
        protected internal delegate void CySetErrorDel(string msg, CyClkSolutionParts partsToClear);
        protected internal delegate void CySetWarningDel(string msg);

        #region Public Members
        /// <summary>
        /// Constructor arguments for a P35 clock; besides the base defaults it carries
        /// sync-with-master and placement, while Domain is always Undefined and UserSetDomain
        /// always false.
        /// </summary>
        public class CyP35ClockInfoDefaults : CyClockInfoDefaults
        {
            public CyP35ClockInfoDefaults(string name, string netlistName, bool isEnabled, CyClockScope scope, CyClockDeriveType deriveType, uint divider,
                double desiredFreq, byte desiredUnit, string srcClkId, string srcClkName, double plusAccuracyPercent, double minusAccuracyPercent, bool checkTolerance, bool isSyncWithMasterClock,
                CyClockPlacement placement)
                : base (name, netlistName, isEnabled, scope, deriveType, divider, desiredFreq, desiredUnit, srcClkId, srcClkName, plusAccuracyPercent, minusAccuracyPercent, checkTolerance)
            {
                SyncWithMasterClk = isSyncWithMasterClock;
                Placement = placement;
                Domain = CyClockDomains.Undefined;
                UserSetDomain = false;
            }

            public readonly bool SyncWithMasterClk;
            public readonly CyClockPlacement Placement ;
            public readonly CyClockDomains Domain ;
            public readonly bool UserSetDomain ;
        }

        /// <summary>
        /// Largest divider that IsLegalDivider accepts, 65536.
        /// </summary>
        public const uint MAX_DIVIDER = 0x10000;

        /// <summary>
        /// Builds a clock with empty name and netlist name; the base receives those from the
        /// defaults or later loading.
        /// </summary>
        protected CyP35ClockInfo(string clk_id, CyP35ClockInfoDefaults defaults)
            : this(clk_id, string.Empty, string.Empty, defaults)
        {
        }

        /// <summary>
        /// Domain has not been solved yet, so SolvedDomainInfo starts null; the preferred domain is
        /// Digital and may be either domain for every scope except Global. Every persisted property
        /// starts at its default, and the version starts at v1.
        /// </summary>
        protected CyP35ClockInfo(string guid, string name, string netlistName, CyP35ClockInfoDefaults defaults)
            : base(guid, name, netlistName, 0.0, 0.0, defaults, "plus_accuracy", "minus_accuracy")
        {
            m_err = CyErr.Ok;
            m_warning = string.Empty;
            SolvedDomainInfo = null;
            PrefferedDomainInfo = new CyClockDomainInfo(CyClockDomains.Digital, defaults.Scope != CyClockScope.Global, CyErr.Ok);

            m_syncWithMasterClkProp = new CyClockInfoBoolProperty(CLK_KEY_SYNC_WITH_MASTER, defaults.SyncWithMasterClk);
            m_userSelectedDomainIsSetProp = new CyClockInfoBoolProperty(CLK_KEY_USER_SET_DOMAIN, defaults.UserSetDomain);
            m_userSelectedDomainProp = new CyClockInfoEnumProperty<CyClockDomains>(CLK_KEY_DOMAIN, defaults.Domain);
            m_placementProp = new CyClockInfoEnumProperty<CyClockPlacement>(CLK_KEY_PLACEMENT, defaults.Placement);
            m_clockVersionProp = new CyClockInfoEnumProperty<CyClockInfoDWRVersion>(CLK_KEY_VERSION, CyClockInfoDWRVersion.v1);
        }


        /// <summary>
        /// Copy constructor: every property wrapper is copied so the copy can be edited on its own,
        /// an error is rebuilt from its message, and the solved domain is dropped so the copy has
        /// to be solved again.
        /// </summary>
        protected CyP35ClockInfo(CyP35ClockInfo src)
            : base(src)
        {
            m_err = src.Error.IsOk ? CyErr.Ok : new CyErr(src.Error.Message);
            m_warning = src.m_warning;
            SolvedDomainInfo = null;
            PrefferedDomainInfo = new CyClockDomainInfo(src.PrefferedDomainInfo);

            m_clockVersionProp = new CyClockInfoEnumProperty<CyClockInfoDWRVersion>(src.m_clockVersionProp);
            m_syncWithMasterClkProp = new CyClockInfoBoolProperty(src.m_syncWithMasterClkProp);
            m_placementProp = new CyClockInfoEnumProperty<CyClockPlacement>(src.m_placementProp);
            m_userSelectedDomainIsSetProp = new CyClockInfoBoolProperty(src.m_userSelectedDomainIsSetProp);
            m_userSelectedDomainProp = new CyClockInfoEnumProperty<CyClockDomains>(src.m_userSelectedDomainProp);
        }

        /// <summary>
        /// Decide whether this clock may be picked as a source, backing the IsValidNew... and
        /// IsValidExisting... overrides further down.
        /// </summary>
        public abstract bool IsValidNewLocalReferenceSelection();
        public abstract bool IsValidExistingLocalReferenceSelection();
        public abstract bool IsValidDesignWideReferenceSelection();

        /// <summary>
        /// Whether tolerance applies to this clock kind; DRC_WithinTolerance runs its check only
        /// when this and CheckTolerance are both true.
        /// </summary>
        public abstract bool IsToleranceUsed
        {
            get;
        }

        public abstract bool CanBeDisabled
        {
            get;
        }

        public abstract bool CanBeDrivenBySourceOnlyClocks
        {
            get;
        }

        public abstract bool CanConfigurePlacement
        {
            get;
        }

        /// <summary>
        /// Clock kinds that return false here keep SyncWithMasterClk fixed, and for DesignWide
        /// scope the flag is left out of the persisted properties.
        /// </summary>
        public virtual bool IsSyncWithMasterClockSettable
        {
            get
            {
                return true;
            }
        }

        public bool SyncWithMasterClk
        {
            get
            {
                return m_syncWithMasterClkProp.Value;
            }
            // A write is silently ignored when IsSyncWithMasterClockSettable is false, so reading
            // back can return the earlier value.
            set
            {
                if (IsSyncWithMasterClockSettable)
                {
                    m_syncWithMasterClkProp.Value = value;
                }
            }
        }


        /// <summary>
        /// Placement given in the defaults at construction, regardless of later edits.
        /// </summary>
        internal CyClockPlacement DefaultPlacement
        {
            get
            {
                return m_placementProp.DefaultValue;
            }
        }

        public CyClockPlacement Placement
        {
            get
            {
                return m_placementProp.Value;
            }
            set
            {
                m_placementProp.Value = value;       
            }
        }

        /// <summary>
        /// A solved domain takes priority, then the preferred one, and the user's pick only counts
        /// where the chosen info allows either domain. Example: solved info Digital with
        /// DomainCanBeEither true and a user pick of Analog returns Analog; the same solved info
        /// with no user pick returns Digital.
        /// </summary>
        public CyClockDomains Domain
        {
            get
            {
                if (SolvedDomainInfo != null)
                {
                    if (!SolvedDomainInfo.DomainCanBeEither ||
                        !m_userSelectedDomainIsSetProp.Value)
                    {
                        return SolvedDomainInfo.Domain;
                    }
                }

                if (PrefferedDomainInfo != null)
                {
                    if (!PrefferedDomainInfo.DomainCanBeEither ||
                        !m_userSelectedDomainIsSetProp.Value)
                    {
                        return PrefferedDomainInfo.Domain;
                    }
                }

                // Otherwise, go with what the user picked.
                if (m_userSelectedDomainIsSetProp.Value)
                {
                    return m_userSelectedDomainProp.Value;
                }

                // Reached only when neither info object can supply the domain and the user has set
                // nothing.
                return m_userSelectedDomainProp.DefaultValue;
            }
        }

        /// <summary>
        /// Derivied classes can override this to force accuracy to be persisted in DWR
        /// </summary>
        protected virtual bool AccuracyShouldBePersisted
        {
            get { return false; }
        }

        /// <summary>
        /// Derived classes can override this to prevent the desired peroid from being persisted in the DWR
        /// </summary>
        protected virtual bool DesiredPeriodShouldBePersisted
        {
            get {return true;}
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal CyClockDomainInfo UserSelectedDomainInfo
        {
            get
            {
                if (m_userSelectedDomainIsSetProp.Value)
                {
                    return new CyClockDomainInfo(m_userSelectedDomainProp.Value, true, CyErr.Ok);
                }

                return null;
            }
            private set
            {
                if (value == null)
                {
                    m_userSelectedDomainProp.Value = CyClockDomains.Undefined;
                    m_userSelectedDomainIsSetProp.Value = false;
                }
                else
                {
                    m_userSelectedDomainProp.Value = value.Domain;
                    m_userSelectedDomainIsSetProp.Value = true;
                }
            }
        }

        /// <summary>
        /// Set by the constructors and by the domain solving; Domain reads both, SolvedDomainInfo
        /// taking priority.
        /// </summary>
        internal CyClockDomainInfo PrefferedDomainInfo { get; set; }
        internal CyClockDomainInfo SolvedDomainInfo { get; set; }
        /// <summary>
        /// Stores the solved domain; its error is copied into this clock only when asked and when
        /// no error is recorded yet, so an earlier error message is kept.
        /// </summary>
        internal void SetSolvedDomain(CyClockDomainInfo domainInfo, bool setError)
        {
            SolvedDomainInfo = domainInfo;
            if (setError && domainInfo.Error.IsNotOk && Error.IsOk)
            {
                SetError(domainInfo.Error, CyClkSolutionParts.NotApplicable);
            }
        }
        /// <summary>
        /// Unlike the overload above, this one writes the user-selected domain and marks it as set,
        /// leaving SolvedDomainInfo as it is.
        /// </summary>
        internal void SetSolvedDomain(CyClockDomains domain)
        {
            m_userSelectedDomainProp.Value = domain;
            m_userSelectedDomainIsSetProp.Value = true;
        }

        /// <summary>
        /// Always double.MaxValue, whatever the clock's settings.
        /// </summary>
        public double DesiredInvRelErr
        {
            get { return double.MaxValue; }
        }

        public override bool IsValidNewDividedLocalClkSrc
        {
            get { return IsValidNewLocalReferenceSelection(); }
        }

        public override bool IsValidNewDividedDesignWideClkSrc
        {
            get { return IsValidDesignWideReferenceSelection(); }
        }

        public override bool IsValidExistingLocalClkSrc
        {
            get { return IsValidExistingLocalReferenceSelection(); }
        }

        /// <summary>
        /// Usable as a local reference when enabled, free of error, with a known actual period, and
        /// of Global or DesignWide scope, since SourceOnly and Local scopes are both rejected.
        /// </summary>
        protected internal virtual bool IsLegalLocalReference()
        {
            return Enabled && Error.IsOk && 
                (ActualPeriod != 0) &&
                (Scope != CyClockScope.SourceOnly) &&
                (Scope != CyClockScope.Local);
        }

        /// <summary>
        /// Same as the local rule except that SourceOnly clocks are allowed as design-wide
        /// references.
        /// </summary>
        protected internal virtual bool IsLegalDesignWideReference()
        {
            return Enabled && Error.IsOk && 
                (ActualPeriod != 0) &&
                (Scope != CyClockScope.Local);
        }

        /// <summary>
        /// The rule applied depends on this clock's scope: DesignWide uses the design-wide rule,
        /// Local the local one, and Global or SourceOnly clocks accept no reference. The candidate
        /// must also be another object and resolve to the Digital domain.
        /// </summary>
        public bool IsLegalLocalOrDesignWideReference(CyP35ClockInfo clkRef)
        {
            bool isNotSelf = this != clkRef;
            bool isLegalRef = ((Scope == CyClockScope.DesignWide) && clkRef.IsLegalDesignWideReference()) ||
                              ((Scope == CyClockScope.Local) && clkRef.IsLegalLocalReference());
            bool isDigital = (clkRef.Domain == CyClockDomains.Digital);

            return isNotSelf && isLegalRef && isDigital;
        }

        /// <summary>
        /// Walks the source chain from this clock's source upward, comparing ids with derivedFrom.
        /// Example: A sourced by B, B sourced by C; A.IsDerivedFrom(model, C) checks B, then C, and
        /// returns true. Passing this clock itself or null returns false.
        /// </summary>
        public bool IsDerivedFrom(CyP35ClockModel clkModel, ICyClockInfoQuery derivedFrom)
        {
            if ((this == derivedFrom) || (derivedFrom == null))
            {
                return false;
            }

            CyP35ClockInfo test = clkModel.pvt_GetClockById(SrcClkID);
            while (test != null)
            {
                if (derivedFrom.Id == test.Id)
                {
                    return true;
                }

                test = clkModel.pvt_GetClockById(test.SrcClkID);
            }

            return false;
        }

        /// <summary>
        /// Refreshes the cached source name from the live source clock so that renames show up; the
        /// name is left alone when the source id does not resolve.
        /// </summary>
        public void UpdateSourceClockName(CyP35ClockModel model)
        {
            if (HasSrcClk)
            {
                CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
                if (srcClk != null)
                {
                    m_srcClkName.Value = srcClk.DisplayName;
                }
            }
        }

        /// <summary>
        /// Clears the solution, sets the stored domain choice to Digital and start-on-reset to its
        /// default; the domain-is-set flag keeps its value.
        /// </summary>
        public void ResetToDefaults()
        {
            ResetSolution();
            m_userSelectedDomainProp.Value = CyClockDomains.Digital;
            m_startOnReset.Value = m_startOnReset.DefaultValue;
        }

        public CyErr Error
        {
            get { return m_err; }
        }

        public string Warning
        {
            get { return m_warning; }
        }

        /// <summary>
        /// Model-based overload used by the base class; the model is not needed because the message
        /// is stored on this clock.
        /// </summary>
        protected override void SetError(ICyClockModel model, string msg, CyClkSolutionParts partsToClear)
        {
            SetError(msg, partsToClear);
        }
        /// <summary>
        /// Records a new error and clears the given parts of the solution; an earlier error message
        /// is replaced.
        /// </summary>
        public void SetError(string msg, CyClkSolutionParts partsToClear)
        {
            m_err = new CyErr(msg);
            ClearSolution(partsToClear);
        }
        protected void SetError(CyErr err, CyClkSolutionParts partsToClear)
        {
            m_err = err;
            ClearSolution(partsToClear);
        }

        /// <summary>
        /// With clearErr true the error and warning are reset before the base clears the solution
        /// parts, which lets a new solve start without earlier results.
        /// </summary>
        protected void ClearSolution(bool clearErr, CyClkSolutionParts partsToClear)
        {
            if (clearErr)
            {
                m_err = CyErr.Ok;
                m_warning = string.Empty;
            }
            base.ClearSolution(partsToClear);
        }
        /// <summary>
        /// Overwrites any previous warning, so only the last warning set by the DRCs is kept.
        /// </summary>
        public void SetWarning(string warningMsg)
        {
            m_warning = warningMsg;
        }

        /// <summary>
        /// Compares the persisted properties pairwise in the order GetPersistedConfigProperties
        /// yields them; a mismatch in count or in any pair's value makes the result false. Since
        /// the property list depends on scope and derive type, clocks differing in those usually
        /// compare unequal.
        /// </summary>
        public bool IsDWRDataEqual(CyP35ClockInfo other)
        {
            IEnumerator<ICyClockInfoProperty> thisEnumerator = GetPersistedConfigProperties().GetEnumerator();
            IEnumerator<ICyClockInfoProperty> otherEnumerator = other.GetPersistedConfigProperties().GetEnumerator();

            while (thisEnumerator.MoveNext())
            {
                if (!otherEnumerator.MoveNext())
                {
                    return false;
                }

                ICyClockInfoProperty thisProp = thisEnumerator.Current;
                ICyClockInfoProperty otherProp = otherEnumerator.Current;

                if (!thisProp.ValuesEqual(otherProp))
                {
                    return false;
                }
            }

            return !otherEnumerator.MoveNext();
        }

        /// <summary>
        /// Example output: "Clk(disabled): *ErrorMsg=..." when in error, else "Clk: *ActualFreq=...
        /// *DesiredFreq=... Divider=4" followed by anything the derived DebuggerDisplay appends.
        /// </summary>
        public override string ToString()
        {
            StringBuilder output = new StringBuilder();

            output.Append(DisplayName);

            if (!Enabled)
            {
                output.Append("(disabled)");
            }

            output.Append(":");

            if(Error.IsNotOk)
            {
                output.Append(" *ErrorMsg=");
                output.Append(Error.Message);
            }
            else
            {
                // A period of zero converts to an undefined frequency, and the field is then left
                // out.
                CyFrequency actualFreq = CyFrequency.PeriodToFreq(ActualPeriod);

                if (!actualFreq.Undefined)
                {
                    output.Append(" *ActualFreq=");
                    output.Append(actualFreq);
                }

                CyFrequency desiredFreq = CyFrequency.PeriodToFreq(DesiredPeriod);

                if (!desiredFreq.Undefined)
                {
                    output.Append(" *DesiredFreq=");
                    output.Append(desiredFreq);
                }

                if (Divider != 0)
                {
                    output.Append(" Divider="); output.Append(Divider);
                }

                DebuggerDisplay(output as StringBuilder);
            }

            return output.ToString();
        }

        /// <summary>
        /// Hook for derived classes to add their own fields to ToString; it is called only when
        /// there is no error.
        /// </summary>
        protected virtual void DebuggerDisplay(StringBuilder sb)
        {
            
        }
        #endregion

        public abstract void CheckDRCs(CyP35ClockModel model, CyElabInfo info);

        /// <summary>
        /// Forwards to the P35 overload; a model that is not a CyP35ClockModel causes an
        /// InvalidCastException from the cast.
        /// </summary>
        public override void CheckDRCs(ICyClockModel model, CyElabInfo info)
        {
            CheckDRCs((CyP35ClockModel)model, info);
        }

        #region Protected Members

        /// <summary>
        /// A smaller period means a higher frequency. Example: desired period 10 ns with a source
        /// actual period of 20 ns gives a warning. A desired period of zero, meaning none was asked
        /// for, skips the check.
        /// </summary>
        protected bool DRC_DesiredFreqNoFasterThanSourceFreq(CyP35ClockModel model)
        {
            if (DesiredPeriod != 0)
            {
                CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
                if ((srcClk != null) && (DesiredPeriod < srcClk.ActualPeriod))
                {
                    SetWarning(string.Format(cyp3fit.DWR_WARNING_FasterThanSource, DisplayName));
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only for clocks sourced from the IMO, synced with the master clock and treated as
        /// divided by the model; the IMO clock is then read as CyClockInfoIMO to check its doubler.
        /// </summary>
        protected bool DRC_ReferenceMisusingIMODoubler(CyP35ClockModel model)
        {
            if ((IMO_CLK_ID == SrcClkID) &&
                SyncWithMasterClk &&
                model.GetClockIsDividedClock(Id))
            {
                CyClockInfoIMO imo = (CyClockInfoIMO)model.pvt_GetClockById(IMO_CLK_ID);
                if (imo.UseDoubler == true)
                {
                    SetWarning(cyp3fit.DWR_Warning_DividedClkUsingIMODoubler);
                    return true;
                }
            }
            return false;
        }

        protected bool DRC_NotFasterThanDevice(CyP35ClockModel model)
        {
            return DRC_NotFasterThanDevice(DisplayName, ActualPeriod, MinusAccuracyPercent, PlusAccuracyPercent, model, SetError);
        }

        /// <summary>
        /// The CPU maximum frequency is turned into a minimum period, and the error is raised when
        /// this clock's range, widened by its accuracy, is faster than that; a zero actual period
        /// and an undefined CPU maximum are both skipped.
        /// </summary>
        protected internal static bool DRC_NotFasterThanDevice(string displayName, double actualPeriod, double minusAccuracyPercent, double plusAccuracyPercent, CyP35ClockModel model, CySetErrorDel setErrDel)
        {
            if (!model.MaxCPUSeed.Undefined)
            {
                double maxCPUPeriod = CyFrequency.FreqToPeriod(model.MaxCPUSeed.FreqValue, model.MaxCPUSeed.Unit);
                CyClkRange actualRange = new CyClkRange(actualPeriod, minusAccuracyPercent, plusAccuracyPercent);
                if (actualRange.IsFasterThanMin(maxCPUPeriod) && !CyBasic.DoubleEquals(actualPeriod, 0))
                {
                    if (setErrDel != null)
                    {
                        setErrDel( string.Format(cyp3fit.DWR_ERROR_FasterThanMaxCPUSpeed, displayName, actualRange, model.MaxCPUSeed),
                                  CyClkSolutionParts.NotApplicable);
                    }
                    return true;
                }
            }
            return false;
        }

        protected bool DRC_NotFasterThanMasterClk(CyP35ClockModel model)
        {
            return DRC_NotFasterThanMasterClk(DisplayName, Id, ActualPeriod, model, SetError);
        }
        /// <summary>
        /// Raises an error when the clock's actual period is shorter than the bus clock's, for
        /// example 10 ns against 20 ns. The check is skipped when the bus clock is absent, when the
        /// model treats this id as the SC boost pump clock, or when the period is zero.
        /// </summary>
        protected internal static bool DRC_NotFasterThanMasterClk(string displayName, string clkId, double actualPeriod, CyP35ClockModel model, CySetErrorDel setErrDel)
        {
            CyP35ClockInfo busClkInfo = model.pvt_GetClockById(BUS_CLK_ID) as CyP35ClockInfo;
            if (!ReferenceEquals(busClkInfo, null) &&
                !model.IsScBoostPumpClk(clkId) &&
                (actualPeriod < busClkInfo.ActualPeriod) && 
                actualPeriod != 0)
            {
                if (setErrDel != null)
                {
                    setErrDel(string.Format(cyp3fit.DWR_ERROR_FasterThanMaster, displayName),
                              CyClkSolutionParts.NotApplicable);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only this check reports a source id that does not resolve; the reference checks below it
        /// dereference the source directly, so the source must exist when they run.
        /// </summary>
        protected bool DRC_ReferenceExists(CyP35ClockModel model)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
            if (srcClk == null)
            {
                SetError(string.Format(cyfitlib.DWR_Error_ReferenceNotFound, SrcClkName, DisplayName), CyClkSolutionParts.Frequency);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Expects SrcClkID to resolve in the model, since srcClk is used without a null check.
        /// </summary>
        protected bool DRC_ReferenceEnabled(CyP35ClockModel model)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
            if (!srcClk.Enabled)
            {
                SetError(cyp3fit.DWR_Error_ReferenceIsDisabled, CyClkSolutionParts.Frequency);
                return true;
            }
            return false;
        }

        protected bool DRC_ReferenceHasError(CyP35ClockModel model)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
            if (srcClk.Error.IsNotOk)
            {
                SetError(string.Format(cyp3fit.DWR_Error_ReferenceContainsError, srcClk.DisplayName), CyClkSolutionParts.Frequency);
                return true;
            }
            return false;
        }

        /// <summary>
        /// An actual period of zero means the source frequency is still unknown, so no divided
        /// frequency can be worked out from it.
        /// </summary>
        protected bool DRC_ReferenceFreqKnown(CyP35ClockModel model)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
            if (srcClk.ActualPeriod == 0)
            {
                SetError(cyp3fit.DWR_Error_RefFreqUnknownNeedDivider, CyClkSolutionParts.Frequency);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Warns when this clock starts on reset but its source does not; a clock with no source,
        /// or one that does not start on reset, passes.
        /// </summary>
        protected bool DRC_IsAutoStartedSrcAutoStarted(CyP35ClockModel model)
        {
            bool clockAutoStarted = model.GetStartedOnReset(Id);
            if (clockAutoStarted && HasSrcClk)
            {
                bool srcAutoStarted = model.GetStartedOnReset(SrcClkID);
                if (!srcAutoStarted)
                {
                    SetWarning(string.Format(cyp3fit.DWR_Warning_SrcNotStartedOnReset, DisplayName, SrcClkName));
                    return true;
                }
            }
            return false;
        }

        protected bool DRC_LegalDivider()
        {
            return DRC_LegalDivider(Divider, SetError);
        }
        /// <summary>
        /// Returns true, and reports through the delegate when one is given, for an illegal
        /// divider, meaning true signals a failed check.
        /// </summary>
        protected internal static bool DRC_LegalDivider(uint divider, CySetErrorDel setErrDel)
        {
            if (!IsLegalDivider(divider))
            {
                if (setErrDel != null)
                {
                    setErrDel(cyp3fit.DWR_Error_IllegalDivider, CyClkSolutionParts.Frequency);
                }
                return true;
            }
            
            return false;
        }
        /// <summary>
        /// Example: 0 and 65537 are rejected, while 1 and 65536 (MAX_DIVIDER) are accepted.
        /// </summary>
        public static bool IsLegalDivider(uint divider)
        {
            return ((divider != 0) && (divider <= MAX_DIVIDER));
        }

        protected bool DRC_ReferenceNotSource(CyP35ClockModel model)
        {
            return DRC_ReferenceNotSource(SrcClkID, model, SetError);
        }
        /// <summary>
        /// SourceOnly clocks must not be used as a reference; like the other reference checks, the
        /// source id must resolve.
        /// </summary>
        protected internal static bool DRC_ReferenceNotSource(string srcClkId, CyP35ClockModel model, CySetErrorDel setErrDel)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(srcClkId);
            if (srcClk.Scope == CyClockScope.SourceOnly)
            {
                if (setErrDel != null)
                {
                    setErrDel(cyp3fit.DWR_Error_IllegalUseOfSourceOnlyClock, CyClkSolutionParts.Frequency);
                }
                return true;
            }
            return false;
        }

        protected bool DRC_DigitalAnalogCheck(CyP35ClockModel model)
        {
            return DRC_DigitalAnalogCheck(Domain, SrcClkID, model, SetWarning);
        }
        /// <summary>
        /// Only a Digital clock derived from an Analog source is flagged; any other combination
        /// passes.
        /// </summary>
        protected internal static bool DRC_DigitalAnalogCheck(CyClockDomains domain, string srcClkId, CyP35ClockModel model, CySetWarningDel setWarningDel)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(srcClkId);
            if ((domain == CyClockDomains.Digital) && (srcClk.Domain == CyClockDomains.Analog))
            {
                if (setWarningDel != null)
                {
                    setWarningDel(cyp3fit.DWR_Warning_CantDeriveDigitalFromAnalog);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Looks up the signal by the source clock's display name, which means SrcClkID must
        /// resolve.
        /// </summary>
        protected bool DRC_RefSignalExistsInDesign(CyP35ClockModel model, CyElabInfo info)
        {
            CyP35ClockInfo srcClk = model.pvt_GetClockById(SrcClkID);
            return DRC_RefSignalExistsInDesign(model, info, srcClk.DisplayName);
        }
        /// <summary>
        /// With elaboration info the signal is searched for by name and an error is set if it is
        /// missing. Without it the check cannot run, so a warning naming the owning project (empty
        /// when there is none) is set and true is still returned.
        /// </summary>
        protected bool DRC_RefSignalExistsInDesign(CyP35ClockModel model, CyElabInfo info, string displayName)
        {
            if ((info != null) && (info.Design.ElabRoot != null))
            {
                if (DoesSignalExist(displayName, info))
                {
                    return false;
                }
                SetError(string.Format(cyp3fit.DWR_Error_RefSignalNotFound, displayName), CyClkSolutionParts.Frequency);
                return true;
            }

            string projectName = string.Empty;
            if (model.DWRMgr != null)
            {
                NorleNo.Common.ProjMgmt.Model.LanlaToProject project = model.DWRMgr.GetOwningProject<NorleNo.Common.ProjMgmt.Model.LanlaToProject>();
                if (project != null)
                {
                    projectName = project.DisplayName;
                }
            }
            SetWarning(string.Format(cyp3fit.DWR_Warning_CannotRunDRCNoDesignInfo, projectName, DisplayName));
            return true;
        }

        protected bool DRC_WithinTolerance(CyP35ClockModel model)
        {
            return DRC_WithinTolerance(DisplayName, CheckTolerance, IsToleranceUsed, MinusTolerancePercent, PlusTolerancePercent,
                ActualPeriod, DesiredPeriod, HasSrcClk, SrcClkID, model, SetWarning);
        }
        /// <summary>
        /// Runs only when tolerance is both checked and used and a source exists. The actual range
        /// is built from the actual period widened by the source's accuracy; the allowed range is
        /// built from the desired period, or the actual period when none was desired, widened by
        /// this clock's tolerance; a warning follows when the allowed range does not contain the
        /// actual one.
        /// </summary>
        protected internal static bool DRC_WithinTolerance(string displayName, bool checkTolerance, bool isToleranceUsed,
                double minusTolerancePercent, double plusTolerancePercent,
                double actualPeriod, double desiredPeriod, bool hasSrcClk, string srcClkId, CyP35ClockModel model, CySetWarningDel setWarningDel)
        {
            if (checkTolerance &&
                isToleranceUsed &&
                hasSrcClk)
            {
                double srcClkMinusAccuracyPercent = model.GetClockMinusAccuracyPercent(srcClkId);
                double srcClkPlusAccuracyPercent = model.GetClockPlusAccuracyPercent(srcClkId);
                double extPeriod = !CyBasic.DoubleEquals(desiredPeriod, 0) ? desiredPeriod : actualPeriod;

                CyClkRange actualRange = new CyClkRange(actualPeriod, srcClkMinusAccuracyPercent, srcClkPlusAccuracyPercent);
                CyClkRange desiredRange = new CyClkRange(extPeriod, minusTolerancePercent, plusTolerancePercent);

                if (!desiredRange.Contains(actualRange))
                {
                    if (setWarningDel != null)
                    {
                        setWarningDel(string.Format(cyp3fit.DWR_Warning_SolutionNotWithinTolerance, displayName, actualRange.ToStringErrMsgFormat(), desiredRange.ToStringErrMsgFormat()));
                    }
                    return true;
                }
            }
            return false;
        }

        protected bool DRC_NotEqualToMasterClk(CyP35ClockModel model)
        {
            return DRC_NotEqualToMasterClk(DisplayName, Divider, SrcClkID, SyncWithMasterClk, ActualPeriod, MinusAccuracyPercent, PlusAccuracyPercent, model, SetError);
        }

        /// <summary>
        /// Applies only to clocks synced with the master clock, with a non-zero divider and a
        /// source other than the bus clock. An error is raised when the accuracy-widened ranges of
        /// this clock and the bus clock overlap.
        /// </summary>
        protected internal static bool DRC_NotEqualToMasterClk(string displayName, uint divider, string srcClkId,
            bool syncWithMaster, double period, double minusAccuracyPercent, double plusAccuracyPercent, 
            CyP35ClockModel model, CySetErrorDel setErrDel)
        { 
            if (model.IsKnownClockID(BUS_CLK_ID))
            {
                if (syncWithMaster && divider != 0 && srcClkId != BUS_CLK_ID)
                {
                    CyClkRange busClkRange = new CyClkRange(model.GetClockActualPeriod(BUS_CLK_ID),
                                                            model.GetClockMinusAccuracyPercent(BUS_CLK_ID),
                                                            model.GetClockPlusAccuracyPercent(BUS_CLK_ID));
                    CyClkRange actualRange = new CyClkRange(period, minusAccuracyPercent, plusAccuracyPercent);

                    if (busClkRange.IntersectsWith(actualRange))
                    {
                        if (setErrDel != null)
                        {
                            string busClkRangeStr = busClkRange.ToStringErrMsgFormat();
                            string actualRangeStr = actualRange.ToStringErrMsgFormat();

                            setErrDel(string.Format(cyp3fit.DWR_ERROR_ClockIntersectsWithMaster,
                                                               busClkRangeStr, displayName, actualRangeStr),
                                   CyClkSolutionParts.NotApplicable);
                        }
                        return true;
                    }
                }
            }
            return false;
        }

        protected bool DRC_NotFasterThanHalfSyncFreq(CyP35ClockModel model)
        {
            return DRC_NotFasterThanHalfSyncFreq(Id, Divider, ActualPeriod, SyncWithMasterClk, SrcClkID, model, SetWarning);
        }
        /// <summary>
        /// Flags a synced clock whose half period is shorter than the bus clock period unless the
        /// bus clock is found in its source chain. Example: actual 40 ns and bus 25 ns gives 20
        /// &lt; 25, so it is flagged. The walk stops at an empty id, on coming back to this clock's
        /// id, or on reaching the bus clock; with a divider above 1 it stops after the first source
        /// without finding the bus clock.
        /// </summary>
        protected internal static bool DRC_NotFasterThanHalfSyncFreq(string id, uint divider, double actualPeriod, bool syncWithMasterClk, string srcClkID,
                                 CyP35ClockModel model, CySetWarningDel setWarningDel)
        {
            if (model.IsKnownClockID(BUS_CLK_ID))
            {
                double busClkPeriod = model.GetClockActualPeriod(BUS_CLK_ID);
                bool isFasterThanMax = (CyBasic.CompareDoubles(actualPeriod / 2.0, busClkPeriod) < 0);
                bool syncsToMasterClk = syncWithMasterClk;
                bool hasDividerInPath = false;
                string srcId = srcClkID;
                while (! string.IsNullOrEmpty(srcId) && (srcId != id))
                {
                    if (srcId == BUS_CLK_ID)
                    {
                        hasDividerInPath = true;
                        break;
                    }

                    if (divider > 1)
                    {
                        break;
                    }

                    srcId = model.GetSourceClockId(srcId);
                }

                if (isFasterThanMax && syncsToMasterClk && (hasDividerInPath != true))
                {
                    if (setWarningDel != null)
                    {
                        setWarningDel(cyp3fit.DWR_ERROR_FasterThanHalfSync);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Solving through the generic model does nothing here; Solve_v1 and Solve_v2 do the work
        /// against the P35 model.
        /// </summary>
        protected override void PerformSolve(ICyClockModel model)
        {
            // Do Nothing
        }

        protected override void UpdateCalculatedAccuracy(ICyClockModel model)
        {
            // Do Nothing
        }

        protected abstract void UpdateCalculatedAccuracy(CyP35ClockModel model);

        /// <summary>
        /// Always returns true, so callers treat the editor as having changed this clock.
        /// </summary>
        public override bool DidDWREditorChange(CyClockInfo model)
        {
            // For now, let the caller know that the dialog always changes things when loaded
            return true;
        }

    
        /// <summary>
        /// Order matters: accuracy is worked out from the newly solved period, and the cached
        /// source name is refreshed afterwards.
        /// </summary>
        public void Solve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            PerformSolve_v1(model, sortedClocks);
            UpdateCalculatedAccuracy(model);
            UpdateLastKnownSourceName(model);
        }

        public void Solve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks)
        {
            PerformSolve_v2(model, sortedClocks);
            UpdateCalculatedAccuracy(model);
            UpdateLastKnownSourceName(model);
        }

        protected abstract void PerformSolve_v1(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks);
        protected abstract void PerformSolve_v2(CyP35ClockModel model, IEnumerable<CyP35ClockInfo> sortedClocks);

        /// <summary>
        /// The cached name is kept when the source id is unknown to the model, so the last known
        /// name can still be shown.
        /// </summary>
        private void UpdateLastKnownSourceName(CyP35ClockModel model)
        {
            if (model.IsKnownClockID(SrcClkID))
            {
                m_srcClkName.Value = model.GetClockDisplayName(SrcClkID);
            }
        }

        #endregion

        #region InfoCollection Overrides

        private IEnumerable<ICyClockInfoProperty> GetPersistedConfigProperties()
        {
            return GetPersistedConfigProperties(DeriveType);
        }

        /// <summary>
        /// Yields the properties stored for this scope, and for DesignWide also for the derive
        /// type, starting with the derived class's persisted ones and then the version. The order
        /// is the one compared by IsDWRDataEqual and read back by InitializeFromConfigDict.
        /// </summary>
        private IEnumerable<ICyClockInfoProperty> GetPersistedConfigProperties(CyClockDeriveType deriveType)
        {
            foreach(ICyClockInfoProperty prop in GetDerivedConfigProperties(true))
            {
                yield return prop;
            }

            yield return m_clockVersionProp;

            switch (Scope)
            {
                case CyClockScope.Global:
                    yield return m_name;
                    yield return m_netlistName;
                    yield return m_enabled;
                    yield return m_divider;
                    yield return m_srcClkID;
                    yield return m_srcClkName;
                    yield return m_syncWithMasterClkProp;
                    yield return m_placementProp;
                    yield return m_startOnReset;
                    yield return m_plusTolerancePercent;
                    yield return m_minusTolerancePercent;
                    yield return m_checkTolerance;
                    yield return m_userSelectedDomainIsSetProp;
                    yield return m_userSelectedDomainProp;
                    if (DesiredPeriodShouldBePersisted)
                    {
                        yield return m_desiredFreq;
                        yield return m_desiredUnit;
                    }
                    if (AccuracyShouldBePersisted)
                    {
                        yield return m_minusAccuracyPercent;
                        yield return m_plusAccuracyPercent;
                    }
                    break;

                case CyClockScope.DesignWide:
                    yield return m_name;
                    yield return m_netlistName;
                    yield return m_enabled;
                    yield return m_deriveType;
                    if (IsSyncWithMasterClockSettable)
                    {
                        yield return m_syncWithMasterClkProp;
                    }
                    yield return m_placementProp;
                    yield return m_startOnReset;
                    yield return m_userSelectedDomainIsSetProp;
                    yield return m_userSelectedDomainProp;

                    switch (deriveType)
                    {
                        case CyClockDeriveType.FrequencyAndSource:
                            if (DesiredPeriodShouldBePersisted)
                            {
                                yield return m_desiredFreq;
                                yield return m_desiredUnit;
                            }
                            yield return m_plusTolerancePercent;
                            yield return m_minusTolerancePercent;
                            yield return m_checkTolerance;
                            break;

                        case CyClockDeriveType.Placement:
                        case CyClockDeriveType.PlacementAndSource:
                            break;

                        case CyClockDeriveType.FrequencyAndPlacement:
                        case CyClockDeriveType.FrequencyOnly:
                            yield return m_divider;
                            yield return m_srcClkID;
                            yield return m_srcClkName;
                            yield return m_desiredFreq;
                            yield return m_desiredUnit;
                            break;
                    }
                    break;

                // Local clocks keep only placement, start-on-reset and domain choice.
                case CyClockScope.Local:
                    yield return m_placementProp;
                    yield return m_startOnReset;
                    yield return m_userSelectedDomainIsSetProp;
                    yield return m_userSelectedDomainProp;
                    break;

                case CyClockScope.SourceOnly:
                    yield return m_name;
                    yield return m_netlistName;
                    if (DesiredPeriodShouldBePersisted)
                    {
                        yield return m_desiredFreq;
                        yield return m_desiredUnit;
                    }
                    if (AccuracyShouldBePersisted)
                    {
                        yield return m_minusAccuracyPercent;
                        yield return m_plusAccuracyPercent;
                    }
                    break;
            }
        }
        
        /// <summary>
        /// Every property regardless of scope, used by PopulateConfigDict; unlike the persisted
        /// list it includes the base properties and the derived class's non-persisted ones.
        /// </summary>
        protected override IEnumerable<ICyClockInfoProperty> ConfigProperties
        {
            get
            {
                foreach (ICyClockInfoProperty prop in base.ConfigProperties)
                {
                    yield return prop;
                }

                foreach (ICyClockInfoProperty prop in GetDerivedConfigProperties(false))
                {
                    yield return prop;
                }

                yield return m_clockVersionProp;
                yield return m_syncWithMasterClkProp;
                yield return m_placementProp;
                yield return m_userSelectedDomainIsSetProp;
                yield return m_userSelectedDomainProp;
            }
        }

        protected abstract InfoCollection GetDerivedConfigProperties(bool onlyPersistedProperties);
        /// <summary>
        /// Reads "derive_type" from a stored config through a temporary property whose default is
        /// FrequencyAndSource.
        /// </summary>
        internal static CyClockDeriveType LookupDeriveType(CyDictionary<string, CyResourceEntry> config)
        {
            CyClockInfoDerivedTypeProperty derivedTypeProp = new CyClockInfoDerivedTypeProperty("derive_type", CyClockDeriveType.FrequencyAndSource);
            derivedTypeProp.InitValueFromStoredValue(config);
            return derivedTypeProp.Value;
        }
        /// <summary>
        /// Reads the stored version first so derived classes can adjust the dictionary for it; the
        /// version is then set to v1 so later saves write the current format.
        /// </summary>
        internal void FixupDWRDataBeforeLoading(CyP35ClockModel model, CyDictionary<string, CyResourceEntry> clockConfig)
        {
            // read the primary part of the dwr 
            m_clockVersionProp.InitValueFromStoredValue(clockConfig);
            FixupDWRDataBeforeLoading(m_clockVersionProp.Value, model, clockConfig);

            // change the version of the dwr now that it is completely correct
            m_clockVersionProp.Value = CyClockInfoDWRVersion.v1;
        }
        protected virtual void FixupDWRDataBeforeLoading(CyClockInfoDWRVersion version, CyP35ClockModel model, CyDictionary<string, CyResourceEntry> config)
        {
            // Do nothing
        }

        public void PopulateConfigDict(CyDictionary<string, CyResourceEntry> config)
        {
            foreach (ICyClockInfoProperty prop in ConfigProperties)
            {
                prop.StoreValue(config);
            }
        }

        /// <summary>
        /// The derive type is loaded first for DesignWide clocks because it decides which other
        /// properties are read; for other scopes the current value is passed in.
        /// </summary>
        public virtual void InitializeFromConfigDict(CyDictionary<string, CyResourceEntry> config)
        {
            if (m_scope.Value == CyClockScope.DesignWide)
            {
                m_deriveType.InitValueFromStoredValue(config);
            }

            foreach (ICyClockInfoProperty prop in GetPersistedConfigProperties(m_deriveType.Value))
            {
                prop.InitValueFromStoredValue(config);
            }
        }
        #endregion

        #region Data Members

        /// <summary>
        /// Current DRC or solve result for this clock: CyErr.Ok and an empty string mean nothing to
        /// report.
        /// </summary>
        private  CyErr m_err;
        private  string  m_warning;

        /// <summary>
        /// Property wrappers holding both current and default values; the persistence routines
        /// above store and load them under the CLK_KEY_ keys.
        /// </summary>
        CyClockInfoEnumProperty<CyClockInfoDWRVersion> m_clockVersionProp;
        CyClockInfoBoolProperty m_syncWithMasterClkProp;
        CyClockInfoEnumProperty<CyClockPlacement> m_placementProp;
        CyClockInfoBoolProperty m_userSelectedDomainIsSetProp;
        CyClockInfoEnumProperty<CyClockDomains> m_userSelectedDomainProp;
        #endregion
    }
}
