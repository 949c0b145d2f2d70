/*
 * Carries the parameters of a daily accounting summary request for ResumoContabilDiarioProcess:
 * movement date, optional terminal, electronic-payment flag, system code and user. It renders the
 * date, terminal and flag as an HTML summary.
 */
using System;
using System.Data.Common;
using DALTelmerix;
using System.Text;


[Serializable()]
public class ResumoContabilDiario : Processo
{
    protected internal DateTime _DtMovimento;
    protected internal int? _NumTerminal;
    protected internal bool _cbPagElet;
    protected internal string _pgtoEletroResp;
    protected internal int _Sistema;
    protected internal string _Usuario;

    /// <summary>
    /// _Sistema set here is the system code the process sends to its stored procedure.
    /// </summary>
    public ResumoContabilDiario(DateTime DtMovimento, int? numTerminal, bool cbPagElet, int Sistema,string Usuario)
	{
        _DtMovimento = DtMovimento;
        _cbPagElet = cbPagElet;
        _NumTerminal = numTerminal;
        _Sistema = Sistema;
        _Usuario = Usuario;
        this.ProcessoTipo = ProcessoTipo.Relatorio;
        this.NomeClasse = "ResumoContabilDiarioProcess, ObteRa";
        
    }
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(string.Empty);

        sb.AppendFormat("<strong>Data do movimento</strong>: {0}", this._DtMovimento);
        sb.Append("<br />");

        // A null terminal is formatted as an empty value, leaving only the label and trailing
        // space.
        sb.AppendFormat("<strong>Número do terminal</strong>: {0} ", this._NumTerminal);
        sb.Append("<br />");

        // The assignment inside the argument also stores "Sim" or "Não" in _pgtoEletroResp, so
        // that field is filled only after ToString has run.
        sb.AppendFormat("<strong>Pagamento eletrônico</strong>:{0}", this._pgtoEletroResp = (this._cbPagElet) ? "Sim" : "Não");
        sb.Append("<br />");


        return sb.ToString();
    }
}
