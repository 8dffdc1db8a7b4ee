using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    #region CyDocProp abstract class
    /// <summary>
    /// CyDocProp must be implemented by objects that wish to interact with
    /// the property browser.  It is dependent on ICyPropAdapter to provide
    /// access to the underlying object that is being browsed for its properties.
    /// </summary>
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [Guid("11B77FF8-15B0-43a8-A9C1-4AE9FA27E6DA")]
    public abstract class CyDocProp : ICyDocProp
    {
        #region Fields

        private string m_description;
        private string m_name;
        private string m_displayName;
        private bool m_readonly;
        private string m_category;

        //state

        [CyNonSerializable]
        private CyPropValidator m_validator;

        #endregion

        #region ICyDocProp Properties

        /// <summary>
        /// Editor that is used for this property when property is displayed
        /// in the property browser
        /// </summary>
        public abstract UITypeEditor TypeEditor { get; }

        /// <summary>
        /// Subclasses hold and type-check the value themselves; this base has no value field.
        /// </summary>
        public abstract object Value { get; set; }

        /// <summary>
        /// Value to use when doing expression computation
        /// </summary>
        public abstract object ExpressionValue { get; }

        #endregion

        #region ICyDocProp methods

        public abstract CyExprType GetExpressionType(CyExprTypeMgr mgr);
        public abstract ICyDocProp Clone();

        /// <summary>
        /// Validator that is used for this property when property is displayed
        /// in the property browser
        /// </summary>
        public CyPropValidator Validator
        {
            get { return (m_validator); }
            set
            {
                m_validator = value;
                // The event fires on every assignment, even an unchanged one; a containing set
                // reacts by removing and re-adding the property.
                OnValidatorChanged(EventArgs.Empty);
            }
        }

        #endregion

        #region Events

        [CyNonSerializable]
        public event EventHandler PropertyChanged;
        [CyNonSerializable]
        public event EventHandler PropertyChanging;
        [CyNonSerializable]
        public event EventHandler ValidatorChanged;

        protected virtual void OnValidatorChanged(EventArgs e)
        {
            CyBasic.RaiseEvent(ValidatorChanged, this, e);
        }

        protected virtual void OnPropertyChanged(EventArgs e)
        {
            CyBasic.RaiseEvent(PropertyChanged, this, e);
        }

        protected virtual void OnPropertyChanging(EventArgs e)
        {
            CyBasic.RaiseEvent(PropertyChanging, this, e);
        }
        #endregion

        #region ICyDocProp Helper

        public string Description
        {
            get { return m_description; }
            protected set { m_description = value; }
        }

        public string Name
        {
            get { return m_name; }
            protected set { m_name = value; }
        }

        public string DisplayName
        {
            // Falls back to the name when no display name has been set.
            get { return m_displayName ?? m_name; }
            set { m_displayName = value; }
        }


        public bool ReadOnly
        {
            get { return (m_readonly); }
            set { m_readonly = value; }
        }

        public string Catagory
        {
            get { return (m_category); }
            protected set { m_category = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for Libarchive
        /// </summary>
        /// <param name="ar">The achiver</param>
        protected CyDocProp(CyArchiver ar)
        {
        }

        /// <summary>
        /// Constructor for inheriting types
        /// </summary>
        protected CyDocProp(string name, string description, bool readOnly, string category)
        {
            this.m_name = name;
            this.m_description = description;
            this.m_readonly = readOnly;
            this.m_category = category;
            // The display name stays null here, so DisplayName reports the name until one is
            // assigned.
            this.m_validator = null;
        }

        #endregion

        #region Cloning

        protected CyDocProp(CyDocProp src, ICyCloneHelper helper)
            : this(src)
        {
            // Mapped after the fields are copied so the clone helper can resolve later references
            // to the source as this copy.
            helper.AddToMap(src, this);
        }

        //copy constructor
        protected CyDocProp(CyDocProp src)
        {
            this.m_description = src.m_description;
            this.m_name = src.m_name;
            this.m_displayName = src.m_displayName;
            this.m_readonly = src.m_readonly;
            // The validator is not copied, so a copy starts without one.
            this.m_category = src.m_category;
        }

        #endregion
    }

    #endregion

}
