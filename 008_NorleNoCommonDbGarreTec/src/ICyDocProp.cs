using System;
using System.ComponentModel;

namespace NorleNo.Common.Db.GarreTec
{
    using System.Drawing.Design;
    using System.Runtime.InteropServices;
    using Base;

    /// <summary>
    /// Interface used by Document Properties
    /// </summary>
    [CyTypeMapper]
    [Guid("519DB56C-B3D7-4822-B76A-89C6D3CD6671")]
    public interface ICyDocProp
    {
        /// <summary>
        /// Event is fired when the Document Property's validator is changed.
        /// </summary>
        event EventHandler ValidatorChanged;

        /// <summary>
        /// Event is fired when a Document Property's variable has changed.
        /// </summary>
        event EventHandler PropertyChanged;

        /// <summary>
        /// Event is fired when a Document Property's variable is about to changed.
        /// </summary>
        event EventHandler PropertyChanging;

        /// <summary>
        /// Returns the UITypeEditor for this Document Property.
        /// Specific Document Property types will return their UITypeEditor.
        /// </summary>
        UITypeEditor TypeEditor { get; }

        /// <summary>
        /// Returns a description of the variable control.
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Returns the name for the variable control.
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// Returns/sets the name for the variable control.
        /// </summary>
        string DisplayName { get; set; }

        /// <summary>
        /// Returns/sets the Read Only status for the variable control.
        /// If true the property is not editable.
        /// </summary>
        bool ReadOnly { get; set; }

        /// <summary>
        /// Returns/sets the value of the variable control.
        /// </summary>
        object Value { get; set; }

        /// <summary>
        /// Returns catagory name for the variable control.
        /// </summary>
        string Catagory { get; }

        /// <summary>
        /// Sets/Returns a CyPropValidator object.
        /// </summary>
        CyPropValidator Validator { get; set; }

        /// <summary>
        /// Returns the value of the expression. When the variable type is a well known
        /// type this value will be that well known type, when the variable type is
        /// not well known then the value will be of type C{string}. 
        /// </summary>
        /// <remarks>The value is a copy of the value in Value and these objects are not linked.</remarks>
        object ExpressionValue { get; }

        /// <summary>
        /// Utility function to find the variable type from the variable expression.
        /// </summary>
        /// <param name="mgr">Used to manage the CyExprType objects.</param>
        /// <returns>The evaluated C{CyExprType} for this doc prop.</returns>
        CyExprType GetExpressionType(CyExprTypeMgr mgr);

        /// <summary>
        /// Makes a copy of this object.
        /// </summary>
        /// <returns>Makes a copy of this object instance..</returns>
        ICyDocProp Clone();
    }
}
