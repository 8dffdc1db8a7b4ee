using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;
using System.CodeDom.Compiler;

namespace NorleNo.CyDfpGen
{
/// <summary>
/// Handles error reporting
/// </summary>
public class CyDfpOutput : MarshalByRefObject
{
    #region MarshalByRefObject Members

    public override object InitializeLifetimeService()
    {
        // A null lease keeps this logger alive across AppDomain calls for the whole run.
        return null;
    }

    #endregion

    #region Members and Properties

    /// <summary>
    /// Console output is always written. The app and file writers are optional and are mirrored
    /// when present.
    /// </summary>
    IndentedTextWriter m_out = new IndentedTextWriter( Console.Out, INDENT_LEVEL );
    IndentedTextWriter m_app = null;
    IndentedTextWriter m_log = null;

    const string INDENT_LEVEL = "  ";

    int m_errors = 0;
    public int ErrorCount { get { return m_errors; } }

    int m_warnings = 0;
    public int WarningCount { get { return m_warnings; } }

    List<string> m_errorsAndWarnings = new List<string>();
    public IEnumerable<string> ErrorsAndWarinings { get { return m_errorsAndWarnings; } }


    public int Indent
    {

        // Indent is read from the console writer only; setting it pushes the same level to every
        // active writer.
        get { return m_out.Indent; }
        set
        {
            m_out.Indent = value;
            if ( m_app != null ) m_app.Indent = value;
            if ( m_log != null ) m_log.Indent = value;
        }
    }
    #endregion

    #region Logging Endpoints

    public IDisposable StartLoggingToApp( ICyAutoApp app )
    {
        // Calling this twice replaces m_app without closing the previous writer.
        m_app = new IndentedTextWriter(
            new CyAutoLogTextWriter( app ),
            INDENT_LEVEL
        );
        // The new writer starts at the current indent, so output nested under a kit keeps its
        // level.
        m_app.Indent = m_out.Indent;
        return new CyDispose<CyDfpOutput>(
            log =>
            {
                // grr..... we want to be able to disable logging
                // but there is no way to do so in CyIndentedTextWriter
                // because it disposes the base writer (bad aggregation)
                // so it will also dispose the console writer.
                // yes, this sucks
                if ( log != null && log.m_app != null )
                    StopLoggingToApp();
            },
            this,
            "CyDfpLog / app"
        );
    }

    public void StopLoggingToApp()
    {
        // Close also closes the CyAutoLogTextWriter underneath it. Any text still pending without
        // a trailing newline is never passed to the app log.
        m_app.Close();
        m_app = null;
    }

    /// <summary>
    /// Start logging all output to the specified file.
    /// </summary>
    /// <param name="file">Path to the file</param>
    /// <returns>You must dispose of the return value when you are finished logging this session, or call StopLoggingToDestination().</returns>
    public IDisposable StartLoggingToFile( string file )
    {
        // The StreamWriter overwrites the file. Output reaches disk only when the returned handle
        // is disposed or StopLoggingToDestination is called.
        m_log = new IndentedTextWriter(
            new StreamWriter( file ),
            INDENT_LEVEL
        );
        m_log.Indent = m_out.Indent;
        return new CyDispose<CyDfpOutput>(
            log =>
            {
                if ( log != null && log.m_log != null )
                    StopLoggingToDestination();
            },
            this,
            "CyDfpLog / dst"
        );
    }

    public void StopLoggingToDestination()
    {
        m_log.Close();
        m_log = null;
    }




    #endregion

    #region Logging Functions

    /// <summary>
    /// Without params, callers have to pass an explicit array. A format string with placeholders
    /// but no matching arguments throws FormatException.
    /// </summary>
    public void Write( string fmt, object[] args )
    {
        Write( string.Format( fmt, args ) );
    }

    public void Write( string msg )
    {
        m_out.Write( msg );
        if ( m_app != null ) m_app.Write( msg );
        if ( m_log != null ) m_log.Write( msg );
    }

    /// <summary>
    /// same as String.Format(...) plus write out the line
    /// </summary>
    public void WriteLine( string fmt, params object[] args )
    {
        WriteLine( string.Format( fmt, args ) );
    }

    public void WriteLine( string msg )
    {
        m_out.WriteLine( msg );
        if ( m_app != null ) m_app.WriteLine( msg );
        if ( m_log != null ) m_log.WriteLine( msg );
    }



    public void LogWarning( string fmt, params object[] args )
    {
        string msg = string.Format( fmt, args );
        // Strips a leading "WARNING: " that is already present, in any letter case, so that the
        // prefix never appears twice.
        if ( msg.StartsWith( "WARNING: ", StringComparison.OrdinalIgnoreCase ) )
            msg = msg.Substring( "WARNING: ".Length );
        msg = "WARNING: " + msg;
        ++m_warnings;
        m_errorsAndWarnings.Add( msg );
        WriteLine( msg );
    }

    public void LogError( string fmt, params object[] args )
    {
        string msg = string.Format( fmt, args );
        if ( msg.StartsWith( "ERROR: ", StringComparison.OrdinalIgnoreCase ) )
            msg = msg.Substring( "ERROR: ".Length );
        msg = "ERROR: " + msg;
        ++m_errors;
        m_errorsAndWarnings.Add( msg );
        WriteLine( msg );
    }

    /// <summary>
    /// An OK err is ignored completely: nothing is logged and the error count does not change.
    /// </summary>
    public void LogError( CyAutoErr err, string fmt, params object[] args )
    {
        if ( err.IsNotOk ) // record the error
        {
            string errDetail = err.Message; //Just use err.Message to get exception message
            string input = string.Format( fmt, args );
            string msg = string.Format( "ERROR: {0} -- {1}", input, errDetail );
            ++m_errors;
            m_errorsAndWarnings.Add( msg );
            WriteLine( msg );
        }
    }

    public void LogException( Exception e )
    {
        // Only the outer exception adds to the error count. The inner exceptions are listed with
        // one more indent step per level, but are not counted.
        string msg = string.Format( "INTERNAL ERROR: Exception '{0}' -- {1}", e.GetType().Name, e.Message );
        ++m_errors;
        m_errorsAndWarnings.Add( msg );
        WriteLine( msg );

        e = e.InnerException;
        string IndentStr = "";
        for ( ; e != null; e = e.InnerException )
        {
            IndentStr += INDENT_LEVEL;
            msg = string.Format( @"{0}Inner Exception: '{1}' -- {2}",
                IndentStr, e.GetType().Name, e.Message );
            m_errorsAndWarnings.Add( msg );
            WriteLine( msg );
        }
    }

    public void LogInternalError( string fmt, params object[] args )
    {
        // Written without counting, so internal errors never affect ShouldProceed.
        WriteLine( "INTRNAL ERROR: " + string.Format( fmt, args ) );
    }
    #endregion
}


/// <summary>
/// TextWriter adapter that sends text to the application log only in complete lines.
/// </summary>
public class CyAutoLogTextWriter : TextWriter
{
    readonly ICyAutoApp m_app;
    public CyAutoLogTextWriter( ICyAutoApp app )
    {
        m_app = app;
    }

    string m_pending = string.Empty;

    public override void Write( char value )
    {
        // Single characters go through the buffered path too, so that a newline written by itself
        // flushes the pending text.
        Write( new char[] { value }, 0, 1 );
    }

    public override void Write( char[] buffer, int index, int count )
    {
        // The messaging window in Creator 3.1 is kind of "buggy" when it comes
        // to messages that don't terminate w/ newlines.  The issue is seen when the
        // DFP tool prints data out bit by bit.(e.g. In Creator, the messages show up 
        // out-of-order)
        //
        // Buffer the "write" we got so that we get the "complete" write (i.e. terminate w/ a newline )
        // before "Logging"...

        string msg = new string( buffer, index, count );

        m_pending += msg;

        // Flushes only when the accumulated text ends with a newline. A newline in the middle
        // followed by more text is held back together with the rest until a later write ends in a
        // newline.
        if ( m_pending.EndsWith( Environment.NewLine ) )
        {
            m_app.Log( m_pending );
            m_pending = String.Empty;
        }
    }

    public override Encoding Encoding { get { return System.Text.Encoding.Unicode; } }
}

}
