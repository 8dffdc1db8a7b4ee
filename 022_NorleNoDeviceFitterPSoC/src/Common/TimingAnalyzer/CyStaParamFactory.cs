/*
 * Reads the per-condition timing parameter XML into a map from block name to a dictionary of
 * delay-enum values and early/late delays. A device-specific subclass supplies the block names and
 * their enum types. CyStaTimingInfo picks the matching Condition element and hands it to the
 * factory. The factory loads each Block's Delay entries, or, for a condition with no blocks,
 * follows its Scale element to a base condition and multiplies that condition's delays. Problems
 * in individual delays are reported as warnings and the entry is skipped. Structural problems come
 * back as a CyErr together with a null result.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.P35.TimingAnalyzer;
using NorleNo.Extensions.Common;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal abstract class CyStaParamFactory
    {
        private const string NAME = "name";
        private const string VALUE = "value";
        private const string MIN = "min";
        private const string MAX = "max";
        private const string DELAY = "Delay";

        #region Overridable Abstract Properties
        /// <summary>
        /// The block names returned here decide which per-block dictionaries SetupDict creates, so
        /// only these blocks can be filled.
        /// </summary>
        protected abstract IEnumerable<string> GetBlockTypes();

        /// <summary>
        /// Returns the enum type whose member names are the valid delay names for a block, or null
        /// when the block is unknown.
        /// </summary>
        protected abstract Type GetDelayEnum(string block);
        #endregion

        /// <summary>
        /// Create an appropriate delay factory depending on the type of your
        /// device.
        /// </summary>
        public static CyStaParamFactory Create(ICyDcDevice device)
        {
            // PSoC 3 and PSoC 5 share one factory. Any device that is not PSoC 3, 4 or 5 gets
            // null, and callers must handle it.
            if (CyDcUtils.IsPSoC3( device ) || CyDcUtils.IsPSoC5( device ))
            {
                return new NorleNo.Device.FitterPSoC.P35.TimingAnalyzer.CyP3StaParamFactory();
            }
            if (CyDcUtils.IsPSoC4(device))
            {
                return new NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer.CyM0S8StaParamFactory();
            }
            return null;
        }

        public IDictionary<string , IDictionary> LoadParamDictionary(XmlNode condition, out CyErr err)
        {
            // Loading starts with a scale factor of 1 and records the starting condition's name,
            // so that a Scale element pointing back at that name is not followed.
            return LoadParamDictionaryRecursive(condition, condition.Name, 1, out err);
        }

        /// <summary>
        /// The condition's own Block elements are all loaded first. The Scale element is consulted
        /// only when there are none. The result is null on a block error, when neither blocks nor a
        /// usable scale exist, or when the base condition cannot be found.
        /// </summary>
        private IDictionary<string, IDictionary> LoadParamDictionaryRecursive(XmlNode condition, string origName, double scaleFactor, out CyErr err)
        {
            err = CyErr.Ok;
            int blockCount = 0;
            XmlElement scaleElement = null;
            IDictionary<string, IDictionary> paramDict = SetupDict();

            foreach (XmlNode node in condition.ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element)
                {
                    switch (node.Name)
                    {
                        case "Block":
                            this.LoadBlock(node, paramDict, scaleFactor, out err);
                            if (err.IsNotOK)
                            {
                                return null;
                            }
                            blockCount++;
                            break;
                        case "Scale":
                            scaleElement = (XmlElement)node;
                            break;
                    }
                }
            }

            // A condition that has blocks ignores any Scale element it also carries.
            if (blockCount == 0)
            {
                if (scaleElement != null)
                {
                    // We need to retrieve values for this "scale" 
                    paramDict = null;
                    String baseCondition = scaleElement.GetAttribute("base");
                    // A base naming the starting condition yields null instead of recursing back
                    // into it.
                    if (baseCondition != origName)
                    {
                        String scale = scaleElement.GetAttribute("scalefactor");
                        double newScaleFactor;
                        // Both a base name and a number parseable by double.TryParse with the
                        // current culture are required. Otherwise the result stays null.
                        if (!String.IsNullOrEmpty(baseCondition) && double.TryParse(scale, out newScaleFactor))
                        {
                            CyStaCondition condForBase = new CyStaCondition(baseCondition);
                            XmlNode baseConditionNode = null;
                            // The base is searched among sibling Condition elements by the same
                            // case-insensitive name match used when the condition was chosen.
                            foreach (XmlNode node in condition.ParentNode.ChildNodes)
                            {
                                if (node.NodeType == XmlNodeType.Element && node.Name == "Condition")
                                {
                                    var cond = (XmlElement)node;
                                    if (condForBase.IsMatch(cond))
                                    {
                                        baseConditionNode = cond;
                                        break;
                                    }
                                }
                            }

                            if (baseConditionNode != null)
                            {
                                // Factors multiply through chained scales. If slow scales typ by
                                // 1.2 and typ scales base by 1.5, base's delay of 10 loads as 18.
                                paramDict = LoadParamDictionaryRecursive(baseConditionNode, origName, scaleFactor * newScaleFactor, out err);
                            }
                        }
                    }
                }
                else
                {
                    // Neither blocks nor scales were found
                    paramDict = null;
                }
            }

            return paramDict;
        }

        /// <summary>
        /// The map gets one empty dictionary for every block type, including blocks the file never
        /// mentions.
        /// </summary>
        protected IDictionary<string, IDictionary> SetupDict()
        {
            // Key = block name, Value = Dictionary of delay enums to CyStaDelay
            IDictionary<string, IDictionary> dict = new CyDictionary<string, IDictionary>();

            foreach( string blockType in GetBlockTypes() )
            {
                Type[] typeParams = { GetDelayEnum(blockType) , typeof( CyStaDelay ) };
                // Each per-block dictionary is a CyDictionary keyed by that block's own enum type,
                // built by reflection. This lets GetParamDict<U> later cast it back to a typed
                // dictionary.
                IDictionary delayDict = (IDictionary)Activator.CreateInstance( typeof( CyDictionary<,> ).MakeGenericType( typeParams ) );

                dict.Add( blockType , delayDict );
            }

            return dict;
        }

        /// <summary>
        /// Fills the block's dictionary in place, applying the scale factor. Any exception thrown
        /// inside, including a malformed number or a missing name attribute, is turned into the
        /// returned CyErr.
        /// </summary>
        private void LoadBlock( XmlNode block , IDictionary<string , IDictionary> paramDict ,  double scaleFactor , out CyErr err )
        {
			CyApp app = CyApp.GetCurrentApp();
            err = CyErr.Ok;

            try
            {
                // A comma in the block name aborts the whole block with an error rather than a
                // warning.
                if (block.Attributes[NAME].Value.IndexOf(',') != -1)
                {
                    err = new CyErr(cystares.InvalidBlockName, block.Attributes[NAME].Value);
                    return;
                }
                string blockName;
                try
                {
                    blockName = block.Attributes[NAME].Value;
                }
                catch (ArgumentException)
                {
                    sta.ParamFileWarn(CyFitter.DsFitMsgMgr, app.ExecutableName,
                                      string.Format(cystares.UnrecognizedBlock, block.Attributes[NAME].Value));
                    return;
                }
                Type delayEnumType = this.GetDelayEnum(blockName);

                // An unknown block is an error, which makes the recursive loader return null.
                if( delayEnumType == null )
                {
                    err = new CyErr(cystares.DeviceSpecificFactoryCouldntFindDelayBlock, blockName);
                    return;
                }

                // This indexer lookup relies on SetupDict having created an entry for every name
                // the subclass maps to an enum.
                IDictionary delayDict = paramDict[blockName];

                // Only children named exactly "Delay" are read. Other children are skipped.
                foreach( XmlNode delay in block )
                {
                    if( delay.Name.Equals( DELAY ) )
                    {
                        string delayName = delay.Attributes[NAME].Value;
                        if (delayName.IndexOf(',') != -1)
                        {
                            err = new CyErr(cystares.InvalidDelayName, delayName);
                            sta.ParamFileWarn(CyFitter.DsFitMsgMgr, app.ExecutableName, err.Message);
                            continue;
                        }

                        object delayEnum;
                        
                        try
                        {
                            // Delay names must match an enum member exactly, with case-sensitive
                            // parsing. An unknown name warns and skips only that delay.
                            delayEnum = Enum.Parse( delayEnumType , delayName );
                        }
                        catch (ArgumentException)
                        {
                            err = new CyErr(string.Format(cystares.UnknownDelayForBlock, blockName, delayName));
                            sta.ParamFileWarn(CyFitter.DsFitMsgMgr, app.ExecutableName, err.Message);
                            continue;
                        }

                        // The first definition of a delay is kept. A later duplicate only produces
                        // a warning.
                        if( delayDict.Contains( delayEnum ) )
                        {
							err = new CyErr( "Duplicate delay {1} for block {0}" , blockName , delayName );
							sta.ParamFileWarn( CyFitter.DsFitMsgMgr , app.ExecutableName , err.Message );
							continue;
						}

                        XmlElement delayElement = (XmlElement)delay;
						double min = double.NaN;
                        double max = double.NaN;

						// "value" sets both bounds, and "min" or "max" then override one side. For
						// example, value="2" max="3" gives 2:3.
						string attrval = delayElement.GetAttribute( VALUE );
						if( !string.IsNullOrEmpty( attrval ) )
							min = max = double.Parse( attrval , CultureInfo.InvariantCulture );

						if (!String.IsNullOrEmpty(attrval = delayElement.GetAttribute(MIN)))
                        {
                            min = double.Parse( attrval , CultureInfo.InvariantCulture );
                        }
                        if (!String.IsNullOrEmpty(attrval = delayElement.GetAttribute(MAX)))
                        {
							max = double.Parse( attrval , CultureInfo.InvariantCulture );
                        }
                        // A single given bound is copied to the other, so min="4" alone gives 4:4.
                        if( double.IsNaN( min ) )
                        {
                            min = max;
                        }
                        if( double.IsNaN( max ) )
                        {
                            max = min;
                        }

                        // Both bounds are still NaN only when none of the three attributes was
                        // present.
                        if ((double.IsNaN(min) || double.IsNaN(max)))
                        {
							err = new CyErr( "Missing value for delay {0} in block {1}" , delayName , blockName );
							sta.ParamFileWarn( CyFitter.DsFitMsgMgr , app.ExecutableName , err.Message );
                            continue;
                        }

                        // Reversed bounds are swapped after a warning, so the stored early value
                        // never exceeds the late value.
                        if( CyPkSta.CompareDoubles( min , max ) > 0 )
                        {
                            sta.ParamFileWarn( CyFitter.DsFitMsgMgr , app.ExecutableName , "max > min for parameter " + delayName + " of " + blockName );
                            double tmp = max;
                            max = min;
                            min = tmp;
                        }

                        // Assume scale = true if unspecified
                        if (delayElement.GetAttribute("scale") != "false")
                        {
                            // Scaling applies unless the attribute is exactly "false". With min 2,
                            // max 3 and a factor of 1.5, the stored delay is 3:4.5.
                            min *= scaleFactor;
                            max *= scaleFactor;
                        }

                        delayDict.Add( delayEnum , new CyStaDelay( min , max ) );
                    }
                }
            }
            catch( Exception e )
            {
                err = new CyErr( e );
            }
        }
    }

    /// <summary>
    /// Block types come from a fixed name-to-enum list given at construction, with room for
    /// subclasses to add more through AddBlock.
    /// </summary>
    internal class CyStaGenericParamFactory : CyStaParamFactory
    {
        public const String CONTROL = "Control";
        public const String DP = "DP";
        public const String DRQ = "Drq";
        public const String MACROCELL = "Macrocell";
        public const String ROUTE = "Route";
        public const String ROUTERC = "RouteRC";
        public const String STATUS = "Status";
        public const String CLOCKRESET = "ClockReset";


        private IDictionary<string, Type> m_enums;

        public CyStaGenericParamFactory( IEnumerable<KeyValuePair<string,Type>> enums )
        {
            // A SortedList keeps the block types in name order. Its Add throws on a duplicate
            // block name, both here and in AddBlock.
            m_enums = new SortedList<string,Type>();

            foreach( KeyValuePair<string,Type> pair in enums )
            {
                m_enums.Add( pair );
            }
        }

        protected void AddBlock( string name , Type enumType )
        {
            m_enums.Add( name , enumType );
        }

        protected override Type GetDelayEnum(string block)
        {
            // TryGetValue leaves t null for an unknown block, which LoadBlock reports as an error.
            Type t;
            m_enums.TryGetValue( block , out t );
            return t;
        }

        protected override IEnumerable< string > GetBlockTypes()
        {
            return m_enums.Keys;
        }
    }

    /// <summary>
    /// Holds the outcome of loading one condition: the parsed condition and its block-to-delay
    /// parameter map.
    /// </summary>
    internal class CyStaTimingInfo
    {
        public IDictionary<string , IDictionary> Parameters { get; private set; }
        public CyStaCondition Condition { get; private set; }

        /// <summary>
        /// When no condition is given, the root element's "default" attribute names it. Parameters
        /// can end up null even when the returned error is OK, namely when the chosen condition has
        /// neither blocks nor a Scale.
        /// </summary>
        internal CyErr LoadTiming(Stream xmlStream, CyStaCondition condition, CyStaParamFactory factory)
        {
            XmlDocument stadata = new XmlDocument();
            stadata.Load(xmlStream);
            XmlNode condNode = null;

            String defCond = stadata.DocumentElement.GetAttribute("default");
            if (condition == null && !String.IsNullOrEmpty(defCond))
            {
                condition = new CyStaCondition(defCond);
            }

            // The document root must be named Timing_Parameters. The first Condition element whose
            // name matches is used.
            foreach (XmlNode node in stadata["Timing_Parameters"].ChildNodes)
            {
                if (node.NodeType == XmlNodeType.Element && node.Name == "Condition")
                {
                    XmlElement cond = (XmlElement)node;
                    if (condition.IsMatch(cond))
                    {
                        condNode = cond;
                        // The requested condition is replaced by one parsed from the matched
                        // element, which carries the element's voltages, temperature and display
                        // names.
                        this.Condition = new CyStaCondition(cond);
                        break;
                    }
                }
            }

            if (condNode == null)
            {
                return new CyErr("No match for condition \"{0}\" in parameter file", condition);
            }

            CyErr err;
            this.Parameters = factory.LoadParamDictionary(condNode, out err);
            return err;
        }

        public CyErr LoadTiming(Stream xmlStream, CyStaCondition condition, ICyDcDevice dev)
        {
            // Returns an error instead of loading when Create has no factory for the device.
            CyStaParamFactory paramFactory = CyStaParamFactory.Create(dev);
            if (paramFactory == null)
                return new CyErr("Timing data loader not available for device {0}", dev);

            return LoadTiming(xmlStream, condition, paramFactory);
        }

        /// <summary>
        /// This routine is here solely for unit tests
        /// </summary>
        public CyErr LoadTiming_unittest(Stream xmlStream, CyStaCondition condition, CyStaParamFactory factory)
        {
            return LoadTiming(xmlStream, condition, factory);
        }

        /// <summary>
        /// Gives null when the block is absent or when its dictionary is not an IDictionary keyed
        /// by U, for example when U is a different block's enum.
        /// </summary>
        public IDictionary<U, CyStaDelay> GetParamDict<U>(string block)
        {
            IDictionary delays;
            this.Parameters.TryGetValue(block, out delays);
            return delays as IDictionary<U, CyStaDelay>;
        }
    }
}
