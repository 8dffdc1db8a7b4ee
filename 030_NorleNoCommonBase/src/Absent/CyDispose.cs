// Written from its callers (009's log and program, 022's router and pin placer, 027): runs an action
// on a value when it is disposed, once; a using block then undoes what it set up. It may be handed
// across application domains (009's log ends the IDE's logging from the client's domain). Also the
// path manager's temp folders, which such a using block deletes.
using System;
using System.IO;

namespace NorleNo.Common.Base
{
    public class CyDispose<T> : MarshalByRefObject, IDisposable
    {
        private Action<T> m_action;
        private readonly T m_value;

        /// <summary>The action runs on the value at Dispose; the name tells what is undone.</summary>
        public CyDispose(Action<T> action, T value = default(T), string name = null)
        {
            m_action = action;
            m_value = value;
            Name = name;
        }

        public string Name { get; private set; }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Dispose()
        {
            Action<T> action = m_action;
            m_action = null;
            if (action != null)
            {
                action(m_value);
            }
        }
    }

    public static class CyPathMgrTempDirectory
    {
        /// <summary>Makes a new folder in the system's temp folder; disposing the result deletes it with its contents.</summary>
        public static IDisposable CreateTempDirectory(this CyPathMgr pathMgr, out CyAbsPath temp)
        {
            string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
            temp = CyAbsPath.Create(dir).Value;
            return new CyDispose<string>(folder => Directory.Delete(folder, true), dir);
        }
    }
}
