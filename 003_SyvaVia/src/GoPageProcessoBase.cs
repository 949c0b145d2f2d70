/*
 * Base page that adds a public SolicitacaoProcess field to GoPageBase.
 */
using SyvaVia;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;

public class GoPageProcessoBase : GoPageBase
{
    public SolicitacaoProcess Process;

    public GoPageProcessoBase()
    {
    }
}
