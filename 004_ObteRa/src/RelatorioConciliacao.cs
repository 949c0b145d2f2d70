using System;
using System.Text;
using System.Xml.Serialization;


[Serializable()]
public class RelatorioConciliacao : Processo
{
    #region Atributos
    #region Protegidos
    protected internal int _ContaIni;
    protected internal int _ContaFin;
    protected internal DateTime? _DataIni;
    protected internal DateTime? _DataFin;
    protected internal bool _Quebra;
    protected internal int _Ativos;
    #endregion
    #endregion

    #region Construtores

    /// <summary>
    /// Construtor para instanciar objeto da classe Relatorio
    /// </summary>
    /// <param name="Conta_Inicial">Conta bancária inicial</param>
    /// <param name="Conta_Final">Conta bancária final</param>
    /// <param name="Data_Inicial">Data inicial do movimento</param>
    /// <param name="Data_Final">Data final do movimento</param>
    /// <param name="Quebra">Quebrar páginas por movimento</param>
    /// <param name="Ativos">Opção de filtro de condomínios ativos</param>
    public RelatorioConciliacao(int Conta_Inicial, int Conta_Final,DateTime? Data_Inicial, DateTime? Data_Final, bool Quebra, int Ativos)
    {
        _ContaIni = Conta_Inicial;
        _ContaFin = Conta_Final;
        _DataIni = Data_Inicial;
        _DataFin = Data_Final;
        _Quebra = Quebra;
        _Ativos = Ativos;
        ProcessoTipo = ProcessoTipo.Conciliação;
        NomeClasse = "RelatorioConciliacaoProcess, ObteRa";
    }
    #endregion

    #region Métodos
    public override string ToString()
    {
        StringBuilder retorno = new StringBuilder(string.Empty);

        // Equal start and end accounts are shown as one account instead of a range.
        if (_ContaIni == _ContaFin)
        {
            retorno.AppendFormat("<strong>Conta Bancária</strong>: {0}", _ContaIni);
            retorno.Append("<br />");
        }
        else
        {
            retorno.AppendFormat("<strong>Conta Bancária</strong>: {0} até {1}", _ContaIni, _ContaFin);
            retorno.Append("<br />");
        }

        // The period line appears only when a start date is given; an end date with no start is
        // not shown.
        if (_DataIni != null)
        {
            if (_DataIni == _DataFin)
            {
                retorno.AppendFormat("<strong>Período de movimento</strong>: {0}",_DataIni.Value.ToString("dd/MM/yyyy"));
                retorno.Append("<br />");
            }
            else
            {
                // With a start date that differs from the end date, a null end date is shown empty.
                retorno.AppendFormat("<strong>Período do movimento</strong>: {0} até {1}", _DataIni.Value.ToString("dd/MM/yyyy"), _DataFin.HasValue ? _DataFin.Value.ToString("dd/MM/yyyy") : string.Empty);
                retorno.Append("<br />");
            }
        }

        retorno.AppendFormat("<strong>Quebrar páginas por movimento</strong>: {0}",_Quebra ? "Sim" : "Não");
        retorno.Append("<br>");

        // The values 2 and 3 hide the active-only line; only other values show it, with 1 printed
        // as "Sim".
        if (_Ativos != 2 && _Ativos != 3)
        {
            retorno.AppendFormat("<strong>Somente condomínios ativos</strong>: {0}", _Ativos == 1 ? "Sim" : "Não");
            retorno.Append("<br>");
        }

        return retorno.ToString();
    }

    #endregion
}
