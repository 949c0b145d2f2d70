/*
 * Holds a daily cash movement summary request (movement date, optional terminal and user) linked
 * to ResumoMovimentoDiarioCaixaProcess, and renders the date and terminal as HTML.
 */
using System;
using System.Text;

[Serializable()]
public class ResumoMovimentoDiarioCaixa : Processo
{
    protected internal DateTime _DtMovimento;
    protected internal int? _NumTerminal;
    protected internal bool _cbPagElet;
    protected internal string _pgtoEletroResp;
    protected internal string _Usuario;

    /// <summary>
    /// _cbPagElet and _pgtoEletroResp are not set here, so they keep their defaults of false and
    /// null.
    /// </summary>
    public ResumoMovimentoDiarioCaixa(DateTime DtMovimento, int? numTerminal, string Usuario)
	{
        _DtMovimento = DtMovimento;
        _NumTerminal = numTerminal;
        _Usuario = Usuario;
        this.ProcessoTipo = ProcessoTipo.Relatorio;
        this.NomeClasse = "ResumoMovimentoDiarioCaixaProcess, ObteRa";
        
	}
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(string.Empty);

        sb.AppendFormat("<strong>Data do movimento</strong>: {0}", this._DtMovimento);
        sb.Append("<br />");

        // A null terminal prints as an empty value after the label.
        sb.AppendFormat("<strong>Número do terminal</strong>: {0} ", this._NumTerminal);
        sb.Append("<br />");


        return sb.ToString();
    }
}
