/*
 * Carries the parameters of a vale-slip print request: the vale range, whether paid vales are
 * included, the number of copies and the requesting user. The constructor also marks it as a
 * Telmerix process and names ImpressaoFichasValesProcess as the class that runs it, and that class
 * reads these fields directly. ToString renders the choices as an HTML summary.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Web.Security;

using ObteRa.Properties;


using DALTelmerix;

[Serializable()]
public class ImpressaoFichasVales : Processo
{
    #region Atributos

    protected internal int _ValeIni;
    protected internal int _ValeFin;
    protected internal bool _cbImpr;
    protected internal DataSet _oDs = null;
    protected internal string _Impressao;
    protected internal string _Usuario;
    protected internal int _Vias;
    #endregion Atributos

    #region Construtores

    public ImpressaoFichasVales()
    {
    }

    public ImpressaoFichasVales(int Vale_Inicial, int Vale_Final, bool cbImpressao, int vias, string Usuario)
    {
        // CbImpressao: sim = true; não = false
        _ValeIni = Vale_Inicial;
        _ValeFin = Vale_Final;
        _cbImpr = cbImpressao;
        // Display text only; the stored procedure receives the bool _cbImpr, not this string.
        _Impressao = _cbImpr ? "Sim" : "Não";
        _Usuario = Usuario;
        _Vias = vias;

        ProcessoTipo = ProcessoTipo.Telmerix;
        NomeClasse = "ImpressaoFichasValesProcess, ObteRa";
    }
    #endregion Metodos

    public override string ToString()
    {
        StringBuilder msg = new StringBuilder(string.Empty);
        // Equal bounds print one number, e.g. 5 and 5 gives "Vales: 5", while 5 and 9 gives
        // "Vales: 5 até 9".
        if (_ValeIni == _ValeFin)
        {
            msg.AppendFormat("<strong>Vales</strong>: {0}", _ValeIni);
            msg.Append("<br />");
        }
        else
        {
            msg.AppendFormat("<strong>Vales</strong>: {0} até {1}", _ValeIni, _ValeFin);
            msg.Append("<br />");
        }
        msg.AppendFormat("<strong>Impressão de fichas de vales pagos</strong>: {0}", _Impressao);
        msg.Append("<br />");
        msg.AppendFormat("<strong>Número de vias</strong>: {0}", _Vias);
        msg.Append("<br />");
        return msg.ToString();
    }
}
