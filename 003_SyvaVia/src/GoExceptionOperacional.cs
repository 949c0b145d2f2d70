/*
 * Has the same custom stack-trace behaviour as GoException, plus ShowConfirm.
 * ErrorProcess.MostrarErro treats this type as a message for the user rather than as an error
 * page. When ShowConfirm is set, it shows a yes/no confirm dialog instead of a plain message box.
 */
using System;
using System.Web;

/// <summary>
/// Descrição resumida de GoExceptionOperacional
/// </summary>
public class GoExceptionOperacional : System.Exception
{
    private string customStackTrace;
    /// <summary>
    /// Defaults to false, so a plain message box is used unless the flag is set.
    /// </summary>
    private bool confirmation = false;

    public GoExceptionOperacional() { }

    public GoExceptionOperacional(string msg)
        : base(msg)
    {
    }

    public GoExceptionOperacional(String msg, String stackTrace)
        : base(msg)
    {
        customStackTrace = stackTrace;
    }

    public GoExceptionOperacional(Exception ie)
        : base(ie.Message, ie)
    {
    }

    public GoExceptionOperacional(Exception ie, String stackTrace)
        : base(ie.Message, ie)
    {
        customStackTrace = stackTrace;
    }

    public GoExceptionOperacional(String msg, Exception ie)
        : base(msg, ie)
    {
    }

    public GoExceptionOperacional(String msg, Exception ie, String stackTrace)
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

    public bool ShowConfirm {
        get { return confirmation; }
        set { confirmation = value; }
    }
}
