/*
 * Maps GUIDs to types, and enum types to archiver objects, by scanning assemblies with reflection.
 * A process-wide singleton walks the entry assembly and its references depth-first. It skips names
 * with listed library prefixes and assemblies already visited. It examines only assemblies marked
 * CyTypeMapperAssembly, and in them only types marked CyTypeMapper. Those types are registered by
 * their GuidAttribute value or, when marked CyEnumTypeArchiver, instantiated as enum handlers. The
 * scan runs on the first MapType or GetEnumHandler call, or on a background thread through
 * ForceTypeLoadFromAssemblies, and one lock guards all mapping state.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using System.Collections;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Runtime.Serialization;

// This assembly's mapped types (CyCustomData, ...) are found by the scan.
[assembly: NorleNo.Common.Base.CyTypeMapperAssembly]

namespace NorleNo.Common.Base
{
    public class CyTypeMapper
    {
        /// <summary>
        /// Every call takes _instLock; the first call creates the single instance, since the
        /// constructor is private.
        /// </summary>
        public static CyTypeMapper GetInstance()
        {
            lock (_instLock)
            {
                if (_thisWrapper == null)
                {
                    _thisWrapper = new CyTypeMapper();
                }
                return _thisWrapper;
            }
        }

        /// <summary>
        /// The first call blocks until the full scan finishes; later calls return straight from the
        /// m_haveMapped check. PvtDoInit takes m_lock again on the same thread, which Monitor
        /// allows. An unknown GUID throws CyTypeMapperException.
        /// </summary>
        public Type MapType(Guid typeGuid)
        {
            Type realType;

            lock (m_lock)
            {
                GetInstance().PvtDoInit(CyTypeMapperThreadArgs.Empty);

                if (!m_mapper.TryGetValue(typeGuid, out realType))
                {
                    throw new CyTypeMapperException("No type found with requested GUID: '" + typeGuid + "'");
                }
            }
            return realType;
        }

        /// <summary>
        /// Doesn't trigger the scan. A cache miss stores Type.GUID in both caches, so either
        /// overload later finds it. For a type without GuidAttribute, Type.GUID is a generated
        /// value.
        /// </summary>
        public void GetGuid(Type type, out Guid guid)
        {
            lock (m_lock)
            {
                if (!m_typeToGuid.TryGetValue(type, out guid))
                {
                    guid = type.GUID;
                    m_typeToGuid[type] = guid;
                    m_typeToGuidStr[type] = guid.ToString();
                }
            }
        }

        public void GetGuid(Type type, out string guid)
        {
            lock (m_lock)
            {
                if (!m_typeToGuidStr.TryGetValue(type, out guid))
                {
                    Guid g = type.GUID;
                    m_typeToGuid[type] = g;
                    guid = g.ToString();
                    m_typeToGuidStr[type] = guid;
                }
            }
        }

        /// <summary>
        /// Triggers the scan like MapType, but returns null instead of throwing when no handler is
        /// registered for the type.
        /// </summary>
        public ICyEnumArchiver GetEnumHandler(Type enumType)
        {
            lock (m_lock)
            {
                GetInstance().PvtDoInit(CyTypeMapperThreadArgs.Empty);

                ICyEnumArchiver archiver;
                if (m_enumHandlers.TryGetValue(enumType, out archiver))
                {
                    return archiver;
                }
                return null;
            }
        }

        /// <summary>
        /// Walks start and its references at once without setting m_haveMapped. The first lookup
        /// therefore still runs the full scan, which skips what this walk already visited.
        /// </summary>
        public static void pvt_MapTypesFromAssembly(Assembly start)
        {
            CyTypeMapper map = GetInstance();
            map.FindInterestingAssemblies(start.GetName());
        }

        /// <summary>
        /// Returns without waiting for the thread. Force bypasses the m_haveMapped check, but
        /// visited assemblies stay in m_mappedAssemblies, so a rerun maps only assemblies not seen
        /// before, such as the given ones and their references. The list is copied so that the
        /// caller's sequence is enumerated up front.
        /// </summary>
        public static void ForceTypeLoadFromAssemblies(IEnumerable<Assembly> relevantAsms)
        {
            CyTypeMapper map = GetInstance();
            CyTypeMapperThreadArgs args = new CyTypeMapperThreadArgs() {Force = true, RelevantAssemblies = new List<Assembly>(relevantAsms)};
            Thread thread = CyBasic.CreateThreadWithInvariantCulture(map.PvtDoInit);
            thread.Start(args);
        }

        /// <summary>
        /// Takes an object so it can serve as a thread start target. Any exception is reported to
        /// the current app's message manager when one exists, or otherwise to Trace.Fail, and is
        /// then rethrown.
        /// </summary>
        private void PvtDoInit(Object initObj)
        {
            try
            {
                CyTypeMapperThreadArgs args = (CyTypeMapperThreadArgs) initObj;
                lock (m_lock)
                {
                    if (m_haveMapped && !args.Force)
                    {
                        return;
                    }

                    // Pre-fills the cache with the assemblies already loaded, so GetAssembly finds
                    // them by full name without Assembly.Load.
                    foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                    {
                        m_nameToAssembly[assembly.FullName] = assembly;
                    }

                    Assembly curAssembly = Assembly.GetEntryAssembly();
                    FindInterestingAssemblies(curAssembly.GetName());

                    foreach (Assembly relevant in args.RelevantAssemblies)
                    {
                        FindInterestingAssemblies(relevant.GetName());
                    }
                    
                    // Set only after a pass completes. If an exception escapes, it stays false and
                    // the next lookup scans again.
                    m_haveMapped = true;
                }
            }
            catch (Exception e)
            {
                CyApp app = CyApp.GetCurrentApp();
                if (app != null && app.MessageManager != null)
                {
                    bse.InternalError(app.MessageManager, app.ExecutableName, e.ToString());
                }
                else
                {
                    Trace.Fail(e.ToString());
                }
                throw;
            }
        }

        /// <summary>
        /// Recursion over referenced assemblies, with m_mappedAssemblies stopping revisits and
        /// cycles. The name is split at its first dot: "System.Windows.Forms" gives "System" and is
        /// skipped, recorded and never followed; "NorleNo.Common.Base" gives "NorleNo" and is
        /// loaded. The loaded assembly's FullName can differ from the requested one, so both are
        /// checked.
        /// </summary>
        private void FindInterestingAssemblies(AssemblyName assemblyName)
        {
            if (m_mappedAssemblies.Contains(assemblyName.FullName))
            {
                return;
            }

            string[] nameParts = assemblyName.Name.Split(new char[] { '.' }, 2);
            if (NonInterestingAssemblies.Contains(nameParts[0]))
            {
                m_mappedAssemblies.Add(assemblyName.FullName);
                return;
            }

            Assembly curAssembly = GetAssembly(assemblyName);
            if (curAssembly == null || m_mappedAssemblies.Contains(curAssembly.FullName))
            {
                return;
            }
            m_mappedAssemblies.Add(curAssembly.FullName);

            MapTypes(curAssembly);

            // References are followed even when MapTypes found no marker attribute, so marked
            // assemblies reachable through unmarked ones are still found.
            AssemblyName[] nextNames = curAssembly.GetReferencedAssemblies();
            foreach (AssemblyName nextName in nextNames)
            {
                FindInterestingAssemblies(nextName);
            }
        }

        /// <summary>
        /// Looks in the cache by the requested full name, then falls back to Assembly.Load. Any
        /// failure is wrapped in CyTypeMapperException, carrying the assembly name and the inner
        /// exception.
        /// </summary>
        private Assembly GetAssembly(AssemblyName asmName)
        {
            try
            {
                string name = asmName.FullName;

                Assembly m;
                if (!m_nameToAssembly.TryGetValue(name, out m))
                {
                    m = Assembly.Load(asmName);
                    m_nameToAssembly.Add(name, m);
                }

                return m;
            }
            catch (Exception e)
            {
                throw new CyTypeMapperException(String.Format("Failed to load assembly {0}: {1}", asmName.FullName, e.Message), e);
            }
        }

        /// <summary>
        /// Adds or replaces the mapping for t.GUID and marks the scan as done, so later lookups
        /// won't start one.
        /// </summary>
        internal void pvt_RemapType(Type t)
        {
            m_haveMapped = true;
            m_mapper[t.GUID] = t;
        }

        /// <summary>
        /// IsDefined is called with inherit false, so the marker must sit on the assembly or type
        /// itself. A type can be both an enum archiver and GUID-registered. A type with neither is
        /// reported through Trace.Fail and is not otherwise mapped.
        /// </summary>
        private void MapTypes(Assembly curAssembly)
        {
            if (!curAssembly.IsDefined(typeof(CyTypeMapperAssemblyAttribute), false))
            {
                return;
            }

            Type[] allTypes = curAssembly.GetTypes();
            foreach (Type curType in allTypes)
            {
                if (!curType.IsDefined(typeof(CyTypeMapperAttribute), false))
                {
                    continue;
                }

                bool isEnumType = false;
                if (curType.IsDefined(typeof(CyEnumTypeArchiverAttribute), false))
                {
                    isEnumType = true;
                    CreateEnumHandler(curType);
                }

                bool isGuidType = false;
                if (curType.IsDefined(typeof(GuidAttribute), false))
                {
                    isGuidType = true;
                }

                if (!isEnumType && !isGuidType)
                {
                    System.Diagnostics.Trace.Fail("Class " + curType.FullName + " does not have a GUID or a CyEnumTypeArchiver attribute");
                }

                if (isGuidType)
                {
                    Guid curTypeGuid = curType.GUID;
                    m_typeToGuid[curType] = curTypeGuid;
                    m_typeToGuidStr[curType] = curTypeGuid.ToString();

                    try
                    {
                        // Dictionary.Add throws on a duplicate key. The rethrown exception names
                        // both types and the shared GUID.
                        m_mapper.Add(curTypeGuid, curType);
                    }
                    catch (ArgumentException e)
                    {
                        throw new ArgumentException(
                            string.Format("{0} has the same GUID as {1} ({2})", curType.FullName,
                                          m_mapper[curType.GUID].FullName, curType.GUID), e);
                    }
                }
            }
        }

        /// <summary>
        /// Passing true lets Activator use a non-public parameterless constructor. The instance
        /// must implement ICyEnumArchiver, and its ForType must be an enum that has no handler yet;
        /// otherwise CyTypeMapperException is thrown.
        /// </summary>
        private void CreateEnumHandler(Type curType)
        {
            object test = Activator.CreateInstance(curType, true);
            ICyEnumArchiver archiver = test as ICyEnumArchiver;
            if (archiver == null)
            {
                string msg = string.Format("Class {0} does not implement the ICyEnumArchiver interface",
                                           curType.FullName);
                throw new CyTypeMapperException(msg);
            }

            Type enumType = archiver.ForType;
            if (enumType == null || !enumType.IsEnum)
            {
                string msg = string.Format("Class {0} does not return a proper enum type", curType.FullName);
                throw new CyTypeMapperException(msg);
            }

            ICyEnumArchiver checkArchiver;
            if (m_enumHandlers.TryGetValue(enumType, out checkArchiver))
            {
                string msg = string.Format("Type {0} already has a handler: {1}. Duplicate handler: {2}", 
                    enumType.FullName, checkArchiver.GetType().FullName, curType.FullName);
                throw new CyTypeMapperException(msg);
            }

            m_enumHandlers[enumType] = archiver;
        }

        private CyTypeMapper()
        {
            m_mapper = new Dictionary<Guid, Type>();
            m_typeToGuid = new Dictionary<Type, Guid>();
            m_typeToGuidStr = new Dictionary<Type, string>();
            m_mappedAssemblies = new HashSet<string>();
            m_lock = new object();
            m_haveMapped = false;
            m_enumHandlers = new Dictionary<Type, ICyEnumArchiver>();
        }
        /// <summary>
        /// GUID to type for each mapped type with GuidAttribute, plus entries from pvt_RemapType.
        /// </summary>
        private Dictionary<Guid, Type> m_mapper;
        /// <summary>
        /// Per-type GUID cache, filled by the scan and by GetGuid; m_typeToGuidStr holds the same
        /// GUIDs as strings.
        /// </summary>
        private Dictionary<Type, Guid> m_typeToGuid;
        private Dictionary<Type, string> m_typeToGuidStr;
        /// <summary>
        /// Full names of assemblies visited or skipped by prefix.
        /// </summary>
        private HashSet<string> m_mappedAssemblies;
        /// <summary>
        /// Guards every mapping field; the same thread takes it again in PvtDoInit.
        /// </summary>
        private readonly Object m_lock;

        private CyDictionary<string, Assembly> m_nameToAssembly = new CyDictionary<string, Assembly>();

        /// <summary>
        /// Compared with the whole segment before the first dot, so "Interop.X" is skipped by
        /// "Interop" and "AxInterop.Y" by "AxInterop".
        /// </summary>
        private readonly ISet<string> NonInterestingAssemblies = new HashSet<string>()
        {
            "System", "Microsoft", "ActiproSoftware", "mscorlib", "ICSharpCode", "MySql", "AxInterop", 
            "Interop", "MigraDoc", "PdfSharp"
        };

        /// <summary>
        /// True once a scan completes or pvt_RemapType runs.
        /// </summary>
        private bool m_haveMapped;
        /// <summary>
        /// Exactly one archiver per enum type; CreateEnumHandler rejects a second.
        /// </summary>
        private Dictionary<Type, ICyEnumArchiver> m_enumHandlers;

        private static CyTypeMapper _thisWrapper = null;
        private static readonly object _instLock = new object();

        #region CyTypeMapperThreadArgs (private class)

        /// <summary>
        /// Carries the force flag and the extra assemblies into PvtDoInit, which receives them as a
        /// thread start object.
        /// </summary>
        private class CyTypeMapperThreadArgs
        {
            public static CyTypeMapperThreadArgs Empty
            {
                get { return m_empty; }
            }

            public bool Force { get; set; }
            public IEnumerable<Assembly> RelevantAssemblies { get; set; }

            /// <summary>
            /// Shared non-forcing arguments with no extra assemblies, used by the lazy lookups.
            /// </summary>
            private static CyTypeMapperThreadArgs m_empty = new CyTypeMapperThreadArgs() { Force = false, RelevantAssemblies = new Assembly[0] };
        }

        #endregion
    }

    public static class CyTypeMapperTouch
    {
        /// <summary>
        /// Has no body; a call only requires this assembly to be loaded.
        /// </summary>
        public static void Touch()
        {
        }
    }

    public class CyTypeMapperException : Exception
    {
        public CyTypeMapperException()
            : base("An error occurred during type mapping.")
        {
        }

        public CyTypeMapperException(string message)
            : base(message)
        {
        }

        public CyTypeMapperException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected CyTypeMapperException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Inherited is false, and MapTypes checks without inheritance, so a derived class is mapped
    /// only if it carries the attribute itself.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = false, Inherited = false)]
    public sealed class CyTypeMapperAttribute : Attribute
    {
        public CyTypeMapperAttribute()
        {
            
        }

        /// <summary>Marks a type that belongs to one architecture only (a name of CyArchTypes).</summary>
        public CyTypeMapperAttribute(string archType)
        {
            ArchType = archType;
        }

        /// <summary>
        /// Null when the parameterless constructor was used.
        /// </summary>
        public string ArchType { get; private set; }
    }

    /// <summary>
    /// Only assemblies carrying this have their types examined.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class CyTypeMapperAssemblyAttribute : Attribute
    {
        public CyTypeMapperAssemblyAttribute()
        {
            
        }
    }

    /// <summary>
    /// The class also needs CyTypeMapper to be seen by the scan, must implement ICyEnumArchiver,
    /// and needs a parameterless constructor of any access.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class CyEnumTypeArchiverAttribute : Attribute
    {
        public CyEnumTypeArchiverAttribute()
        {
            
        }
    }
}
