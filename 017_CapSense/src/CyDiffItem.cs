/*
 * Defines a selectable diff entry and its property-level form. A CyDiffItem compares one property
 * of a source and a destination object when it is built, and remembers whether they differ. On
 * Merge it copies the source value into the destination if the chosen strategy covers it. The
 * runtime flag divides entries between runtime-only merges and user merges.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace CapSense
{
    [DebuggerDisplay("DisplayName={DisplayName}")]
    public abstract class CyDiffItemBase
    {
        #region Fields

        /// <summary>
        /// Entries start selected, but the selection only counts while the entry is active.
        /// </summary>
        private Boolean m_isSelected = SELECTED_DEF;

        public const Boolean SELECTED_DEF = true;

        #endregion Fields

        #region CyDiffItem Protected Constructor

        protected CyDiffItemBase()
        {
            this.m_isSelected = SELECTED_DEF;
        }

        #endregion CyDiffItem Protected Constructor

        #region CyDiffItem Properties

        public abstract String DisplayName { get; }

        public Boolean IsSelected
        {
            // An entry whose values are equal reads as unselected even if the flag is set, so
            // callers never merge or list it.
            get { return this.m_isSelected && this.IsActive; }
            set { this.m_isSelected = value; }
        }

        public abstract Boolean IsActive { get; }

        public Boolean HasUserDiff
        {
            // True only for active entries that a user-only merge would take, which for a
            // CyDiffItem means the non-runtime ones.
            get { return this.IsMergeable(CyEMergeStrategy.UserOnly) && this.IsActive; }
        }

        #endregion CyDiffItem Properties

        #region CyDiffItem Methods

        public abstract Boolean IsMergeable(CyEMergeStrategy strategy);

        public abstract void Merge(CyEMergeStrategy strategy);

        #endregion CyDiffItem Methods
    }

    public class CyDiffItem : CyDiffItemBase
    {
        #region Fields

        protected readonly CyProperties m_srcObj;
        protected readonly CyProperties m_destObj;
        private readonly PropertyDescriptor m_pd;
        private readonly Boolean m_isRunTime;
        private readonly Boolean m_isActive;

        #endregion Fields

        #region CyDiffItem Constructor
        public CyDiffItem(CyProperties srcObj, CyProperties destObj, PropertyDescriptor pd, Boolean isRuntime)
        {
            this.m_srcObj = srcObj;
            this.m_destObj = destObj;
            this.m_pd = pd;
            this.m_isRunTime = isRuntime;

            var srcValue = m_pd.GetRealValue(m_srcObj);
            var destValue = m_pd.GetRealValue(m_destObj);

            // Activity is fixed here, and later changes to either object do not update it, so a
            // new item is needed after edits. Object.Equals also treats two nulls as equal.
            m_isActive = !Object.Equals(srcValue, destValue);
        }
        #endregion CyDiffItem Constructor

        #region CyDiffItem Properties

        public override String DisplayName
        {
            get { return m_pd.DisplayName; }
        }

        public Boolean IsRunTime
        {
            get { return m_isRunTime; }
        }

        public override bool IsActive
        {
            get { return m_isActive; }
        }

        public String SrcValue
        {
            get { return CyPropertyUtils.GetDisplayValue(m_pd, m_srcObj); }
        }

        public String DestValue
        {
            get { return CyPropertyUtils.GetDisplayValue(m_pd, m_destObj); }
        }

        #endregion CyDiffItem Properties

        #region CyDiffItem Methods

        public override bool IsMergeable(CyEMergeStrategy strategy)
        {
            switch (strategy)
            {
                case CyEMergeStrategy.AllChanged:
                    return m_isActive;

                case CyEMergeStrategy.RuntimeOnly:
                    return m_isActive && m_isRunTime;

                case CyEMergeStrategy.UserOnly:
                    return m_isActive && !m_isRunTime;

                // Unknown strategies fall back to the AllChanged rule.
                default:
                    return m_isActive;
            }
        }

        public override void Merge(CyEMergeStrategy strategy)
        {
            if (IsMergeable(strategy))
            {
                // Mergeability is checked again first. The source's real value is then written
                // into the destination through the same descriptor used for the comparison.
                var value = m_pd.GetRealValue(m_srcObj);

                m_pd.SetValue(m_destObj, value);
            }
        }

        #endregion CyDiffItem Methods
    }
}
