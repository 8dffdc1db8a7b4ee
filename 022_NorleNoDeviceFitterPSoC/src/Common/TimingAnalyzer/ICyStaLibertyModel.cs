/*
 * Base for writers that turn timing components into Liberty cells. It holds the generator, the
 * design and the timing parameters that subclasses use in GenerateCell. ProcessStaticTemplate
 * copies a fixed library template from the install folder to the output after expanding its
 * expressions. The nested CyStaExprCtx supplies those expressions with variables derived from the
 * timing parameters and with the min and max functions. A failed read does not stop the run: the
 * error message is expanded and written in place of the template.
 */
#region Using directives

using System;
using System.IO;
using System.Diagnostics;

using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib;
using System.Collections.Generic;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal interface ICyStaLibertyModel
    {
        void GenerateCell(CyStaComp comp);
        void ProcessStaticTemplate(TextWriter output);
    }

    abstract class CyStaLibertyModel : ICyStaLibertyModel
    {
        #region ICyStaLibertyModel

        public abstract void GenerateCell(CyStaComp comp);

        #endregion

        #region Properties

        protected ICyLibertyGenerator LibGen { get; private set; }

        protected CyStaDesign Design { get; private set; }

        protected CyStaTimingInfo TimingParams { get; private set; }

        #endregion

        #region Constructors

        protected CyStaLibertyModel(ICyLibertyGenerator libGen, CyStaDesign design, CyStaTimingInfo timingParams)
        {
            LibGen = libGen;
            Design = design;
            TimingParams = timingParams;            
        }
        #endregion

        public void ProcessStaticTemplate(TextWriter output)
        {
            // The template path is relative to the application's install location and is chosen by
            // the timing condition.
            string path = System.IO.Path.Combine(CyApp.GetCurrentApp().InstallLocation, TimingParams.Condition.StaticLibFile);

            string text;
            CyErr err;
            using (Stream strm = GarbeRiaFile.ReadFile(path, out err))
            {             
                if (err.IsOk)
                {
                    Debug.Assert(strm != null);
                    using (StreamReader reader = new StreamReader(strm))
                    {
                        text = reader.ReadToEnd();
                    }
                }
                else
                {
                    // when things go really wrong send the error message as the translation
                    text = err.Message; // error message
                }                
            }

            CyStaExprCtx ctx = new CyStaExprCtx(TimingParams);

            // No input values are passed, so only the variables and functions of ctx can fill the
            // template's expressions.
            var inputTable = new CyDictionary<string, string>();            
            var translated = CyTemplate.ExpandString(text, inputTable, ctx);

            output.Write(translated);
        }

        /// <summary>
        /// Expression context over the timing parameters; it offers only numeric variables and the
        /// functions min and max, and no enum names.
        /// </summary>
        class CyStaExprCtx : ICyExprContext
        {
            public IDictionary<string,double> Variables { get; private set; }

            public CyStaExprCtx(CyStaTimingInfo timingParams)
            {
                // Each parameter entry yields three variables. For parameter p with entry n of
                // Early 1.2 and Late 1.5, p_n_min is 1.2, p_n_max is 1.5 and plain p_n is 1.5, the
                // late value. Dictionary.Add throws if two entries compose the same name.
                Variables = new Dictionary<string, double>();
                foreach (var kv in timingParams.Parameters)
                {
                    string param = kv.Key;
                    foreach (System.Collections.DictionaryEntry kv2 in kv.Value)
                    {
                        string name = kv2.Key.ToString();
                        CyStaDelay val = (CyStaDelay) kv2.Value;
                        Variables.Add(param + "_" + name + "_min", val.Early);
                        Variables.Add(param + "_" + name + "_max", val.Late);
                        Variables.Add(param + "_" + name, val.Late);
                    }                    
                }
            }

            /// <summary>
            /// A known name becomes a float item formatted to two decimals in the invariant
            /// culture, so 1.456 is written as "1.46" in any locale. An unknown name gives an error
            /// item carrying a message rather than throwing. The context never changes, so newCtx
            /// is this.
            /// </summary>
            public CyExprItem Lookup(string name, CyExprTypeMgr typeMgr, out ICyExprContext newCtx)
            {
                newCtx = this;

                CyExprItem item;
                double val;
                if (Variables.TryGetValue(name, out val))
                {
                    item = new CyExprItem(typeMgr.FloatType, String.Empty);
                    item.SetValue(val.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    item = new CyExprItem(typeMgr.ErrorType, String.Empty);
                    item.SetValue("ERROR: Variable does not exist: " + name);
                }
                return item;
            }

            /// <summary>
            /// Only min and max of exactly two float arguments are supported. A wrong count or
            /// type, or any other function name, returns an error item with a message instead of
            /// throwing.
            /// </summary>
            public CyExprItem CallFunction(string name, CyExprTypeMgr typeMgr, params CyExprItem[] args)
            {
                CyExprItem ret = new CyExprItem(typeMgr.ErrorType, String.Empty);
                switch (name)
                {
                    case "min":
                        {
                            if (args.Length != 2 || args[0].ExprType != typeMgr.FloatType ||
                                args[1].ExprType != typeMgr.FloatType)
                            {
                                ret.SetValue("Invalid argument to min");
                                return ret;
                            }
                            double val1 = args[0].GetValueAsFloat();
                            double val2 = args[1].GetValueAsFloat();
                            ret = new CyExprItem(typeMgr.FloatType, String.Empty);
                            ret.SetValue(Math.Min(val1, val2));
                        }                        
                        break;
                    case "max":
                        {
                            if (args.Length != 2 || args[0].ExprType != typeMgr.FloatType ||
                                args[1].ExprType != typeMgr.FloatType)
                            {
                                ret.SetValue("Invalid argument to max");
                                return ret;
                            }
                            double val1 = args[0].GetValueAsFloat();
                            double val2 = args[1].GetValueAsFloat();
                            ret = new CyExprItem(typeMgr.FloatType, String.Empty);
                            ret.SetValue(Math.Max(val1, val2));
                        }
                        break;
                    default:
                        ret = new CyExprItem(typeMgr.ErrorType, String.Empty);
                        ret.SetValue("ERROR: Unsupported function " + name);                       
                        break;
                }
                return ret;
            }

            /// <summary>
            /// Enum names are not supported; every lookup gives an empty string.
            /// </summary>
            public string GetEnumName(string enumType, int enumValue)
            {
                return String.Empty;
            }
        }
    }
}
