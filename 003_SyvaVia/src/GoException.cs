/*
 * An exception that can carry a replacement stack-trace string. When one is given, the StackTrace
 * override returns it instead of the runtime trace, and that is what ErrorProcess.RecuperarPilha
 * reads. Constructors that take an Exception reuse its message and keep it as InnerException.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for GoException
/// </summary>
public class GoException : System.Exception
{
    private string customStackTrace;

    public GoException() { }

    public GoException(string msg)
        : base(msg)
    {
    }

    public GoException(String msg, String stackTrace)
        : base(msg)
    {
        customStackTrace = stackTrace;
    }

    public GoException(Exception ie)
        : base(ie.Message, ie)
    {
    }

    public GoException(Exception ie, String stackTrace)
        : base(ie.Message, ie)
    {
        customStackTrace = stackTrace;
    }

    public GoException(String msg, Exception ie)
        : base(msg, ie)
    {
    }

    public GoException(String msg, Exception ie, String stackTrace)
        : base(msg, ie)
    {
        customStackTrace = stackTrace;
    }

    public override string StackTrace
    {
        get
        {
            return customStackTrace ?? base.StackTrace;
        }
    }
}
