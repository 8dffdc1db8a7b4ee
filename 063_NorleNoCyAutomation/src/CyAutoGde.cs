// Written from their callers (026's schematic document): the automation side of a GDE document
// that scripts drive: a sheet's and a parameter's proxies, and the base of every proxy, which
// turns a failure into an automation error.
using System;

namespace NorleNo.CyAutomation
{
    /// <summary>The automation proxy of a sheet of a GDE document.</summary>
    public interface ICyAutoGdeSheet
    {
    }

    /// <summary>The automation proxy of an instance's parameter: its name, expression and value.</summary>
    public interface ICyAutoGdeParam
    {
        string ParamName { get; }
        string Expression { get; }
        CyAutoErr GetValue<T>(out T value);
    }

    /// <summary>The base of automation proxies: calls whose exceptions become automation errors, and weakly held targets.</summary>
    public abstract class CyAutoBase
    {
        /// <summary>The call's error; an exception it throws becomes the error.</summary>
        protected CyAutoErr SafeCall(Func<CyAutoErr> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                return new CyAutoErr(0, true, e, e.Message);
            }
        }

        /// <summary>The call's result; an exception it throws reaches the caller as an automation exception.</summary>
        protected T SafeCallCustom<T>(Func<T> call)
        {
            try
            {
                return call();
            }
            catch (CyAutoException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new CyAutoException(e.Message, e);
            }
        }

        /// <summary>The target the reference holds; the message as an automation exception when it is gone.</summary>
        protected static T Strong<T>(WeakReference reference, string goneMessage) where T : class
        {
            T target = reference.Target as T;
            if (target == null)
            {
                throw new CyAutoException(goneMessage, null);
            }
            return target;
        }
    }

    /// <summary>An automation call that failed.</summary>
    public class CyAutoException : Exception
    {
        public CyAutoException(string message, Exception inner) : base(message, inner)
        {
        }
    }
}
