using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.Diagnostics;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    #region CyDirective class

    [Guid("B8E5ED2A-8C2D-4d2e-AE86-E1815CE27363")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class CyDirective
    {
        private string m_name;
        private string m_value;

        private CyDirective()
        {
            m_name = null;
            m_value = null;
        }

        public CyDirective(CyDirective src)
        {
            m_name = src.m_name;
            m_value = src.m_value;
        }

        public string Name
        {
            get { return (m_name); }
        }

        public string Value
        {
            get { return (m_value); }
        }

        internal CyDirective CopyForElaboration()
        {
            CyDirective copy;

            copy = new CyDirective(this);

            return (copy);
        }

    }

    #endregion

    /// <summary>
    /// Template that is extended via the types that define it.  This is needed
    /// to abstract away the value type, while still allowing the a typed
    /// property to be received
    /// </summary>
    /// <typeparam name="T">The type of the property</typeparam>
    [Guid("554A2270-B733-4186-AF24-9F61322B9ACF")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    public class CyDocProp<T> : ICyDocProp where T : IEquatable<T>
    {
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


        //fields
        private string m_description;
        private string m_name;
        private string m_displayName;
        private bool m_readonly;
        private string m_category;
        private T m_value;

        //state
        [CyNonSerializable]
        private CyPropValidator m_validator;


        #region Properties

        /// <summary>
        /// The value of the property
        /// </summary>
        public T TypeSpecificValue
        {
            // Setting a value equal to the current one raises no events; Object.Equals is used so
            // a null old or new value does not throw.
            get { return (m_value); }
            set
            {
                if (!Object.Equals(value, m_value))
                {
                    // Changing fires before the field is written and Changed after, so handlers on
                    // Changing still see the old value.
                    OnPropertyChanging(EventArgs.Empty);
                    m_value = value;
                    OnPropertyChanged(EventArgs.Empty);
                }
            }
        }

        protected void SetValueFromConstructor(T value)
        {
            // Writes the field without raising change events, for use while a subclass constructor
            // is still building the object.
            m_value = value;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for inheriting types
        /// </summary>
        /// <param name="src">Source object</param>
        protected CyDocProp(CyDocProp<T> src)
        {
            // Copies every field except the validator, so a copy starts with no validator and
            // raises no ValidatorChanged until one is assigned.
            this.m_description = src.m_description;
            this.m_name = src.m_name;
            this.m_readonly = src.m_readonly;
            this.m_category = src.m_category;
            this.m_displayName = src.m_displayName;
            // This is a shallow copy: a reference-type value is shared with the source unless the
            // subclass replaces it.
            this.m_value = src.m_value;
        }

        /// <summary>
        /// Constructor for Libarchive
        /// </summary>
        /// <param name="ar">The achiver</param>
        protected CyDocProp(CyArchiver ar)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">The name</param>
        /// <param name="description">The description</param>
        /// <param name="readOnly">Read only (do not allow changing)</param>
        /// <param name="category">The doc catagory</param>
        /// <param name="value">The initial value</param>
        public CyDocProp(string name, string description, T value, bool readOnly, string category)
        {
            this.m_description = description;
            this.m_name = name;
            this.m_readonly = readOnly;
            this.m_category = category;
            this.m_validator = null;
            this.m_value = value;
        }

        #endregion

        #region Cloning

        protected CyDocProp(CyDocProp<T> src, ICyCloneHelper helper)
            : this(src)
        {
            // The source is mapped to this copy before the value is cloned, so a value that refers
            // back to this property resolves to the copy.
            helper.AddToMap(src, this);
            this.m_value = (T)helper.GetClonedItem(src.m_value);
        }

        /// <summary>
        /// The cloner
        /// </summary>
        /// <param name="helper">The helper</param>
        /// <returns>The copy</returns>
        [CyClonerV2]
        private CyDocProp<T> Cloner(ICyCloneHelper helper)
        {
            CyDocProp<T> copy;

            // Called through the CyClonerV2 attribute rather than by name, so it stays private.
            copy = new CyDocProp<T>(this, helper);

            return (copy);
        }

        #endregion

        #region Validation/State/Change reactions

        /// <summary>
        /// Validator that is used for this property when property is displayed
        /// in the property browser
        /// </summary>
        public virtual CyPropValidator Validator
        {
            get { return (m_validator); }
            set 
            { 
                // The event fires on every assignment, even when the same validator is assigned
                // again; a containing set reacts by removing and re-adding the property.
                m_validator = value;
                OnValidatorChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Type editor that is used for this property when property is displayed
        /// in the property browser
        /// </summary>
        public virtual UITypeEditor TypeEditor
        {
            // The base type supplies no editor, so the property grid falls back to its default for
            // the value type.
            get { return (null); }
        }

        #endregion

        #region ICyDocProp properties - Redirected to above properties

        public string Description
        {
            get { return (m_description); }
            protected set { m_description = value; }
        }

        public string Name
        {
            get { return (m_name); }
            protected set { m_name = value; }
        }

        public string DisplayName
        {
            // Falls back to the name when no display name has been set, so setting it to null
            // restores the name.
            get { return (m_displayName ?? m_name); }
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

        public object Value
        {
            get { return (TypeSpecificValue); }
            // The cast throws InvalidCastException when the object is not a T, and
            // NullReferenceException when it is null and T is a value type.
            set { TypeSpecificValue = (T)value; }
        }

        #endregion

        #region ICyDocProp methods - Redirected to above methods

        public virtual ICyDocProp Clone()
        {
            // A plain copy is enough here because the copy constructor shares the value; every
            // other case goes through a full archive deep clone.
            if (!typeof(T).IsByRef)
            {
                return (new CyDocProp<T>(this));
            }

            return ((ICyDocProp)CyArchiver.DeepClone(this));
        }

        //this is a generic thing here.  Subclasses will be smarter as they will
        //be able to know their types and how to best expose themselves to the
        //expression engine
        public virtual object ExpressionValue
        {
            // Throws NullReferenceException when the value is null.
            get { return (Value.ToString()); }
        }

        public virtual CyExprType GetExpressionType(CyExprTypeMgr mgr)
        {
            //strings are a good general fallback unless the type is an int
            return (mgr.StringType);
        }

        #endregion

    }

    #region CyIntDocProp class

    [CySerializable(Version = 1)]
    [Guid("9C5B787B-886E-48a2-A53D-E51C3803AB74")]
    [CyTypeMapper]
    public class CyIntDocProp : CyDocProp<int>
    {
        #region Constructors

        protected CyIntDocProp(CyArchiver ar)
            : base(ar)
        {
        }

        public CyIntDocProp(string name, string description, int value, bool readOnly, string category)
            : base(name, description, value, readOnly, category)
        {
        }

        public CyIntDocProp(CyIntDocProp src)
            : base(src)
        {
        }

        #endregion

        #region Cloning

        protected CyIntDocProp(CyIntDocProp src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// The cloner
        /// </summary>
        /// <param name="helper">The helper</param>
        /// <returns>The copy</returns>
        [CyClonerV2]
        private CyIntDocProp Cloner(ICyCloneHelper helper)
        {
            CyIntDocProp copy;

            copy = new CyIntDocProp(this, helper);

            return (copy);
        }

        #endregion

        #region ICyDocProp non-redirected items

        public override object ExpressionValue
        {
            get { return (Value); }
        }

        public override CyExprType GetExpressionType(CyExprTypeMgr mgr)
        {
            return (mgr.IntType);
        }

        public override ICyDocProp Clone()
        {
            // An int is copied by value, so the copy constructor alone yields an independent
            // value.
            return (new CyIntDocProp(this));
        }
        #endregion
    }

    #endregion

    #region CyDateTimeDocProp class

    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [Guid("E6E20F09-7865-456d-9DB6-2D0CAA070F56")]
    public class CyDateTimeDocProp : CyDocProp<CyDateTime>
    {
        #region Constructors

        protected CyDateTimeDocProp(CyArchiver ar)
            : base(ar)
        {
        }

        public CyDateTimeDocProp(string name, string description, CyDateTime value, bool readOnly, string category)
            : base(name, description, value, readOnly, category)
        {
        }

        public CyDateTimeDocProp(CyDateTimeDocProp src)
            : base(src)
        {
        }
        #endregion

        #region Cloning

        protected CyDateTimeDocProp(CyDateTimeDocProp src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// The cloner
        /// </summary>
        /// <param name="helper">The helper</param>
        /// <returns>The copy</returns>
        [CyClonerV2]
        private CyDateTimeDocProp Cloner(ICyCloneHelper helper)
        {
            CyDateTimeDocProp copy;

            copy = new CyDateTimeDocProp(this, helper);

            return (copy);
        }

        #endregion

        #region ICyDocProp non-redirected items

        public override object ExpressionValue
        {
            // Throws NullReferenceException when the value is null.
            get { return (Value.ToString()); }
        }

        public override CyExprType GetExpressionType(CyExprTypeMgr mgr)
        {
            return (mgr.StringType);
        }

        public override ICyDocProp Clone()
        {
            return (new CyDateTimeDocProp(this));
        }
        #endregion
    }

    #endregion

    #region CyStringListDocProp class

    [CySerializable(Version = 1)]
    [Guid("EF900C36-C2DB-41c2-B3AC-B323EB4B5EAD")]
    [CyTypeMapper]
    public class CyStringListDocProp : CyDocProp<CyVector<string>>
    {
        #region Constructors

        protected CyStringListDocProp(CyArchiver ar)
            : base(ar)
        {
        }

        public CyStringListDocProp(string name, string description, CyVector<string> value, bool readOnly, string category)
            : base(name, description, value, readOnly, category)
        {
        }

        protected CyStringListDocProp(CyStringListDocProp src)
            : base(src)
        {
            //this is fixed, but it is also a list, so be sure to clone it
            CyVector<string> value = new CyVector<string>(src.TypeSpecificValue);

            // Raises no change events because the object is still being built.
            SetValueFromConstructor(value);
        }
        #endregion

        #region Cloning

        protected CyStringListDocProp(CyStringListDocProp src, ICyCloneHelper helper)
            : base(src, helper)
        {
        }

        /// <summary>
        /// The cloner
        /// </summary>
        /// <param name="helper">The helper</param>
        /// <returns>The copy</returns>
        [CyClonerV2]
        private CyStringListDocProp Cloner(ICyCloneHelper helper)
        {
            CyStringListDocProp copy;

            copy = new CyStringListDocProp(this, helper);

            return (copy);
        }

        #endregion

        #region ICyDocProp non-redirected items

        public override ICyDocProp Clone()
        {
            return (new CyStringListDocProp(this));
        }

        public override object ExpressionValue
        {
            // Throws NullReferenceException when the list is null.
            get { return Value.ToString(); }
        }

        public override CyExprType GetExpressionType(CyExprTypeMgr mgr)
        {
            return mgr.StringType;
        }

        #endregion
    }

    #endregion

    #region CyDocPropEventArgs class
    /// <summary>
    /// Custom event args for the property change.
    /// </summary>
    public class CyDocPropEventArgs : EventArgs
    {
        /// <summary>
        /// The property changed
        /// </summary>
        public ICyDocProp Property
        {
            get { return (m_prop); }
        }

        //field
        private ICyDocProp m_prop;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="prop">Property changed</param>
        public CyDocPropEventArgs(ICyDocProp prop)
        {
            this.m_prop = prop;
        }

    }
    #endregion

    #region CyDocPropSet class
    /// <summary>
    /// Property list. Supports cloning, undo and property browser
    /// </summary>
    [CySerializable(Version = 1)]
    [Guid("43B8706B-DBA9-4263-A73B-838801D351B6")]
    [CyTypeMapper]
    public class CyDocPropSet : CyUndoObjImpl, ICyEnumerable<ICyDocProp>, ICyPropEdit
    {
        #region Events
        
        /// <summary>
        /// Relays the events of the contained properties and names the property in the event args.
        /// </summary>
        public event EventHandler<CyDocPropEventArgs> PropertyChanged;
        public event EventHandler<CyDocPropEventArgs> PropertyChanging;

        #endregion

        //docproperty dictionary
        private CyDictionary<String, ICyDocProp> m_props;

        protected CyDocPropSet(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Default docprop list constructor.
        /// </summary>
        public CyDocPropSet()
        {
            //create doc property dictionary
            m_props = new CyDictionary<string, ICyDocProp>();
        }

        /// <summary>
        /// Doc Prop list copy constructor
        /// </summary>
        /// <param name="src">source docproplist to copy from</param>
        public CyDocPropSet(CyDocPropSet src)
        {
            //create doc property dictionary
            m_props = new CyDictionary<string, ICyDocProp>(src.m_props.Count);

            //copy doc property dictionary
            foreach (KeyValuePair<string, ICyDocProp> pair in src.m_props)
            {
                //IMPORTANT Remember the key is lower case already
                this.Add(pair.Key, pair.Value.Clone());
            }
        }


        /// <summary>
        /// Clones each property through its own Clone rather than through the helper, so no helper
        /// mapping is recorded for the contained properties.
        /// </summary>
        protected CyDocPropSet(CyDocPropSet src, ICyCloneHelper helper)
            : base(src, helper)
        {
            //create doc property dictionary
            m_props = new CyDictionary<string, ICyDocProp>(src.m_props.Count);

            //copy doc property dictionary
            foreach (KeyValuePair<string, ICyDocProp> pair in src.m_props)
            {
                //IMPORTANT Remember the key is lower case already
                this.Add(pair.Key, pair.Value.Clone());
            }
        }

        /// <summary>
        /// The cloner
        /// </summary>
        /// <param name="helper">The helper</param>
        /// <returns>The copy</returns>
        [CyClonerV2]
        private CyDocPropSet Cloner(ICyCloneHelper helper)
        {
            CyDocPropSet copy;

            copy = new CyDocPropSet(this, helper);

            return (copy);
        }

        /// <summary>
        /// Finds item in set
        /// </summary>
        /// <param name="key">key of item</param>
        /// <returns>ICyDocProp object</returns>
        public ICyDocProp Lookup(String key)
        {
            ICyDocProp objProp;

            //make case insensitive, if key isn't there then null will be returned
            m_props.TryGetValue(key.ToLowerInvariant(), out objProp);
            return (objProp);
        }

        /// <summary>
        /// Add a property by name
        /// </summary>
        /// <param name="value">the property to add</param>
        public void Add(ICyDocProp value)
        {
            // The property's Name becomes the key, so two names that differ only in case collide
            // and the dictionary's Add throws.
            this.Add(value.Name, value);
        }

        /// <summary>
        /// Add a property by name
        /// </summary>
        /// <param name="key">the name of the property</param>
        /// <param name="value">the property to add</param>
        private void Add(string key, ICyDocProp value)
        {
            //Everything will be in lower case here
            this.m_props.Add(key.ToLowerInvariant(), value);

            // The subscriptions must be undone in Remove and Disentangle; otherwise a property
            // removed from the set keeps the set alive and keeps forwarding events to it.
            value.PropertyChanged += new EventHandler(value_PropertyChanged);
            value.PropertyChanging += new EventHandler(value_PropertyChanging);
            value.ValidatorChanged += new EventHandler(value_ValidatorChanged);
        }

        /// <summary>
        /// Remove the property
        /// </summary>
        /// <param name="key">the name of the property</param>
        /// <returns>true if property was removed.  false otherwise</returns>
        public bool Remove(string key)
        {
            // A missing key leaves the handlers alone and returns false.
            string keyCopy = key.ToLowerInvariant();

            if (this.m_props.ContainsKey(keyCopy))
            {
                // Removing new delegates works because delegates for the same method on the same
                // target compare equal.
                this.m_props[keyCopy].PropertyChanged -= new EventHandler(value_PropertyChanged);
                this.m_props[keyCopy].PropertyChanging -= new EventHandler(value_PropertyChanging);
                this.m_props[keyCopy].ValidatorChanged -= new EventHandler(value_ValidatorChanged);
            }

            return (this.m_props.Remove(keyCopy));
        }

        /// <summary>
        /// Break links into any docprops held on by others.
        /// </summary>
        public void Disentangle()
        {
            foreach (ICyDocProp docProp in this.m_props.Values)
            {
                // The properties stay in the dictionary; only the event links to this set are cut.
                docProp.PropertyChanged -= new EventHandler(value_PropertyChanged);
                docProp.PropertyChanging -= new EventHandler(value_PropertyChanging);
                docProp.ValidatorChanged -= new EventHandler(value_ValidatorChanged);
            }
        }

        #region Helper methods

        private void AddToPropBag(ICyDocProp value, CyPropBag bag)
        {
            CyDocPropDesc desc;

            desc = new CyDocPropDesc(value);

            // Read-only is set on the descriptor separately from the constructor, which passes
            // false.
            desc.SetReadOnly(value.ReadOnly);

            bag.AddProp(desc);
        }

        private void value_ValidatorChanged(object sender, EventArgs e)
        {
            ICyDocProp prop = (ICyDocProp)sender;

            //change validators requires a rehunting of type editors
            Remove(prop.Name);
            Add(prop);
        }

        private void value_PropertyChanging(object sender, EventArgs e)
        {
            ICyDocProp prop = (ICyDocProp)sender;
            OnPropertyChanging(new CyDocPropEventArgs(prop));
        }
        private void value_PropertyChanged(object sender, EventArgs e)
        {
            ICyDocProp prop = (ICyDocProp)sender;
            OnPropertyChanged(new CyDocPropEventArgs(prop));
        }
        #endregion

        #region Serialization/Cloner

        [CyOnDeserializationFixup]
        private void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            // Both fixup versions do the same work because the event subscriptions are not
            // serialized and have to be restored after loading.
            DoActualFixup();
        }

        [CyOnDeserializationFixupV2]
        private void DeserializationFixupV2(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            DoActualFixup();
        }

        private void DoActualFixup()
        {
            //make sure the property transfer as well
            foreach (ICyDocProp docProp in this.m_props.Values)
            {
                docProp.PropertyChanged += new EventHandler(value_PropertyChanged);
                docProp.PropertyChanging += new EventHandler(value_PropertyChanging);
                docProp.ValidatorChanged += new EventHandler(value_ValidatorChanged);
            }
        }

        #endregion

        #region Event helpers
        
        protected virtual void OnPropertyChanged(CyDocPropEventArgs e)
        {
            CyBasic.RaiseEvent<CyDocPropEventArgs>(PropertyChanged, this, e);
        }
        
        protected virtual void OnPropertyChanging(CyDocPropEventArgs e)
        {
            CyBasic.RaiseEvent<CyDocPropEventArgs>(PropertyChanging, this, e);
        }
        
        #endregion
        
        #region Undo methods

        private CyDocPropSet Clone()
        {
            CyDocPropSet clone;

            // A full archive deep clone, unlike the copy constructors, which go through each
            // property's Clone.
            clone = (CyDocPropSet)CyArchiver.DeepClone(this);

            return (clone);
        }

        /// <summary>
        /// Create a copy suitable for api entires
        /// </summary>
        /// <returns>The copy</returns>
        public CyDocPropSet CopyForElaboration()
        {
            return (Clone());
        }

        // do the UndoEdit object implement.

        public override ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            Trace.Fail("This shouldn't be called");
            return (null);
        }

        public override ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            Trace.Fail("This shouldn't be called");
            return (null);
        }

        public override ICyUndoObj UndoModify(ICyUndoHost host)
        {
            ICyUndoHost<CyDocPropSet> undoHost = (ICyUndoHost<CyDocPropSet>)host;
            return (undoHost.UndoModify(this));
        }

        public override ICyUndoObj CopyForUndo()
        {
            CyDocPropSet rc = Clone();
            // The undo copy keeps the original's id so the undo host can match it to this object,
            // but drops the host reference so the copy stays detached.
            rc.UndoObjId = UndoObjId;
            rc.UndoHost = null;  //unentangle the host

            return (rc);
        }

        public override void RemoveFromHost(ICyUndoHost host)
        {
            Trace.Fail("This shouldn't be called");
            return;
        }

        #endregion

        public CyExprItem Lookup(string name, CyExprTypeMgr typeMgr)
        {
            CyExprItem expItem = null;

            ICyDocProp docProp = this.Lookup(name);

            if (docProp != null)
            {
                // The item is created with an empty name, and its type comes from the property so
                // that an int property is exposed as an int.
                expItem = new CyExprItem(docProp.GetExpressionType(typeMgr), String.Empty);

                expItem.SetValue(docProp.ExpressionValue);
            }

            // Null when no property has that name, compared without regard to case.
            return (expItem);
        }

        public int Count
        {
            get { return (m_props.Count); }
        }

        public IEnumerator<ICyDocProp> GetEnumerator()
        {
            // The order follows the dictionary, not the order in which properties were added.
            foreach (ICyDocProp prop in m_props.Values)
            {
                yield return (prop);
            }
        }

        #region ICyEnumerable<ICyDocProp> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return (GetEnumerator());
        }

        #endregion

        #region ICyPropEdit Members

        public CyPropBag Export()
        {
            CyPropBag propBag = new CyPropBag();

            // Each descriptor wraps a clone of the property, so edits in the grid do not touch
            // this set until Import.
            foreach (ICyDocProp docProp in m_props.Values)
            {
                this.AddToPropBag(docProp, propBag);
            }

            return (propBag);
        }

        public void Import(CyPropBag propBag)
        {
            ICyDocProp prop;

            foreach (CyPropDescriptor desc in propBag)
            {
                //find prop
                prop = this.Lookup(desc.InsensitiveName);

                //assign new value
                prop.Value = desc.GetValue(null);
            }
        }

        private class CyDocPropDesc : CyPropDescriptor
        {
            private ICyDocProp m_prop;

            public CyDocPropDesc(ICyDocProp value)
                : base(value.Value.GetType(),
                    value.DisplayName,
                    value.Value,
                    value.Description,
                    value.Catagory,
                    value.TypeEditor,
                    null,
                    value.Validator,
                    false,
                    null,
                    CySerializationMode.Parameter,
                    value.Name)
            {
                //if the constructor worked then it is safe to clone the docprop
                m_prop = value.Clone();
            }

            //we need to make sure that the value we return here is not referenced by
            //our docprop object
            public override object GetValue(object component)
            {
                // m_value is the descriptor's own copy, held by the base type.
                if(m_value == null)
                    return null;

                Type type = m_value.GetType();

                // Value types and strings are returned as they are, because an edit cannot change
                // them through this reference.
                if (type.IsValueType || type == typeof(string))
                    return (m_value);

                // Any other reference type is returned as a fresh clone, so the caller never holds
                // the object that m_prop owns.
                return (m_prop.Clone().Value);
            }

            //when set we also need to update our cloned docprop object as wall
            public override void SetValue(object component, object value)
            {
                // The wrapped clone is updated before the base, so later GetValue clones already
                // reflect the new value.
                m_prop.Value = value;
                base.SetValue(component, value);
            }
        }

        #endregion
    }

    #endregion

}
