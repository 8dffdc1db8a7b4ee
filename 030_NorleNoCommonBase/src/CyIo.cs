/*
 * Wraps a caught exception in a CyErr whose message is the caller's formatted text, a colon, then
 * the inner exception's message if there is one, else the exception's own.
 */
using System;

namespace NorleNo.Common.Base
{
    internal static class CyIo
    {
        internal static CyErr ConvertException(Exception exception, string formatString, params object[] objects)
        {
            // get the exception message
            string exceptionMessage = (exception.InnerException != null)
                ? exception.InnerException.Message
                : exception.Message;

            return new CyErr(exception, string.Format("{0}: {1}",
                             string.Format(formatString, objects), exceptionMessage));
        }
    }
}
