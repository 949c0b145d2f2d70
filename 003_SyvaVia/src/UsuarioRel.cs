/*
 * Holds a system code, its description and a membership user as a serializable Processo, and
 * renders the description and user as an HTML summary.
 */
using System;
using System.Web.Security;
using System.Text;

[Serializable]
public class UsuarioRel : Processo
{
    protected internal int _Sistema;
    protected internal string _Desc_sistema;
    protected internal string _Usuario_ft;
    protected internal MembershipUser _Usuario;

    public UsuarioRel(int sistema, string desc_sistema, MembershipUser usuario)
    {
        _Sistema = sistema;
        _Desc_sistema = desc_sistema;
        _Usuario = usuario;
        NomeClasse = "UsuarioRelProcess,SyvaVia";
    }

    public override string ToString()
    {
        var sb = new StringBuilder(string.Empty);

        sb.AppendFormat("<strong>Sistema</strong>: " + _Desc_sistema);
        sb.Append("<br />");
        // With no user, the label is followed by nothing, because the null-conditional call gives
        // null and string concatenation treats null as empty.
        sb.AppendFormat("<strong>Usuário (filtro)</strong>: " + _Usuario?.ToString());
        sb.Append("<br />");

        return sb.ToString();
    }
}
