/*
 * Defines the option enums for shield delay, shield precharge source, symbol kind, target
 * selection, threshold size and widget type, each member pinned to an explicit integer value. It
 * also declares the interfaces through which instance parameters are read and edited, objects are
 * finished after deserialization, and property editors get value lists and checked-item lists
 * keyed by CyEPropertyId.
 */
namespace CapSense {
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using NorleNo.Extensions.Gde;
    using NorleNo.Extensions.Common;
    using API;
    
    /// <summary>
    /// The numeric values do not rise with the delay: Delay10ns is 3 and Delay50ns is 2, so sorting
    /// or comparing members by value does not order them by delay length.
    /// </summary>
    public enum CyEShieldDelayV1 {
        
        NoDelay = 0,
        
        Delay10ns = 3,
        
        Delay50ns = 2,
    }
    
    public enum CyEShieldDelayV1Ver1 {
        
        NoDelayVer1 = 0,
        
        Delay1CyclesV1 = 1,
        
        Delay2CyclesV1 = 2,
    }
    
    public enum CyEShieldDelayV2 {
        
        NoDelayV2 = 0,
        
        Delay5nsV2 = 1,
        
        Delay10nsV2 = 2,
        
        Delay20nsV2 = 3,
    }
    
    public enum CyEShieldPrechargeSource {
        
        Vref = 0,
        
        IoBuffer = 1,
    }
    
    
    /// <summary>
    /// None is -1 rather than 0, so a default-initialized field of this type holds CapSense, not
    /// None.
    /// </summary>
    public enum CyESymbolType {
        
        CapSense = 0,
        
        CapSense_ADC = 1,
        
        ADC = 2,
        
        MagSense = 3,
        
        Senzei = 4,
        
        None = -1,
    }
    
    /// <summary>
    /// DEV is 255 in each target enum, leaving a gap after the numbered members.
    /// </summary>
    public enum CyETargetP4 {
        
        V4_0 = 1,
        
        V4_10 = 2,
        
        DEV = 255,
    }
    
    public enum CyETargetP6 {
        
        V2_0 = 2,
        
        DEV = 255,
    }
    
    public enum CyETargetSel {
        
        UNDEFINED = 0,
        
        DEV = 255,
    }
    
    /// <summary>
    /// Each member's value equals its bit width, so casting to int gives 8 or 16 directly.
    /// </summary>
    public enum CyEThresholdSize {
        
        [System.ComponentModel.Description("8 bits")]
        ThresholdSize_8bits = 8,
        
        [System.ComponentModel.Description("16 bits")]
        ThresholdSize_16bits = 16,
    }
    
    public enum CyEWidgetType {
        
        [System.ComponentModel.Description("None")]
        None = 0,
        
        /// <summary>
        /// Unknown shares the value 0 with None, so the two compare equal and a stored 0 cannot
        /// tell them apart.
        /// </summary>
        Unknown = 0,
        
        [System.ComponentModel.Description("Button")]
        Button = 1,
        
        [System.ComponentModel.Description("Linear Slider")]
        LinearSlider = 2,
        
        [System.ComponentModel.Description("Radial Slider")]
        RadialSlider = 3,
        
        [System.ComponentModel.Description("Matrix Buttons")]
        MatrixButtons = 4,
        
        [System.ComponentModel.Description("Touchpad")]
        Touchpad = 5,
        
        [System.ComponentModel.Description("Proximity Sensor")]
        Proximity = 6,
        
        [System.ComponentModel.Description("Encoder Dial")]
        EncoderDial = 7,
    }
}

namespace CapSense {
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using System.CodeDom;
    using System.CodeDom.Compiler;
    using NorleNo.Extensions.Gde;
    using NorleNo.Extensions.Common;

    public interface ICyPostDeserialization {
        void ExecutePostDeserialization();
    }
    
    /// <summary>
    /// SetParamExpr and CommitParamExprs each return a bool that callers can check, and Editable is
    /// exposed so callers can test it before setting expressions.
    /// </summary>
    public interface ICyInstParameters {
        NorleNo.Extensions.Gde.CyCompDevParam GetCommittedParam(string paramName);
        T GetValue<T>(string paramName);
        System.Collections.Generic.IEnumerable<string> GetParamNames();
        
        bool Editable { get; }
        bool SetParamExpr(string paramName, string expr);
        bool CommitParamExprs();
        ICyInstParameters GetInitialParams();
    }
    
    internal interface ICyListProvider<T> {
        System.Collections.Generic.List<T> GetValueList(CyEPropertyId propId);
        bool AllowsCustomValues(CyEPropertyId propId);
    }

    internal interface ICyCheckedListProvider {
        IEnumerable<string> GetAllItems(CyEPropertyId propId);
        IEnumerable<string> GetCheckedItems(CyEPropertyId propId);
        /// <summary>
        /// Takes the checked item strings for a property and returns them as an untyped object,
        /// which callers must cast.
        /// </summary>
        object ConvertCheckedItems(CyEPropertyId propId, IEnumerable<string> checkedItems);
    }
}
