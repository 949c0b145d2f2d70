/*
 * Carries the parameters of a vales movement request: a selection code, an optional date and a
 * system code. The public constructor marks it as a Telmerix process and names
 * ObteRa.MovimentacaoValesProcess as the class that runs it. ToString renders the choices as HTML.
 */
using System;
using System.Data.Common;
using System.Text;
using System.Web.Security;

using ObteRa.Properties;

using System.Web;
using System.Web.UI.WebControls;
using Stimulsoft.Report;


using DALTelmerix;
using System.Runtime.CompilerServices;

[Serializable()]
public class MovimentacaoVales : Processo
{
    #region Atributos

    protected internal int _Selecao;
    protected internal DateTime? _Data;
    protected internal string _Usuario;
    protected internal int _Sistema;

    #endregion Atributos

    #region Construtores
    /// <summary>
    /// Protected, so outside code has to supply the selection, date and system through the public
    /// constructor.
    /// </summary>
    protected MovimentacaoVales()
    { 
    }

    public MovimentacaoVales(int Selecao, DateTime? Data, int sistema)
    {
        try
        {
            _Selecao = Selecao; // 0 = Movimentacão diária; 1 = Vales em aberto
            _Data = Data;
            _Sistema = sistema;
            NomeClasse = "ObteRa.MovimentacaoValesProcess,ObteRa";
            ProcessoTipo = ProcessoTipo.Telmerix;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }
    #endregion Construtores

    #region Métodos

    public override string ToString()
    {
        StringBuilder msg = new StringBuilder(string.Empty);
        // Only 0 reads as daily movement; any other value, not just 1, shows "Vales em aberto".
        msg.AppendFormat("<b>Seleção:</b> {0}", _Selecao == 0 ? "Movimentação diária" : "Vales em aberto");
        msg.Append("<br />");
        // A null DateTime? gives an empty string from ToString, so the date line, formatted
        // dd/MM/yyyy, appears only when a date was set.
        if (_Data.ToString() != "")
        {
            msg.AppendFormat("<strong>Data do movimento</strong>: {0}", _Data.Value.ToString("dd/MM/yyyy"));
            msg.Append("<br />");
        }
        return msg.ToString();
    }
    #endregion Métodos
}
