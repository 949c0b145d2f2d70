/*
 * Holds the parameters of a cash-protocol report request: recipient, address, reference, number of
 * copies, model id and name, and report variables. It marks itself as a report process paired with
 * RelProtocolCaixaProcess, which reads these fields to run its query and choose the report model.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using SyvaVia;

[Serializable()]
public class RelProtocolCaixa : Processo
{
    protected internal string _Destinatario;
    protected internal string _Endereco;
    protected internal string _Referencia;
    protected internal int _Vias;
    protected internal int? _Id_Modelo;
    protected internal string _Nome_Modelo;
    protected internal List<Reports_Variaveis> _Variaveis;

    public RelProtocolCaixa(string Destinatario, string Endereco, string Referencia, int Vias, int? _Id_Modelo, string Nome_Modelo, List<Reports_Variaveis> _Variaveis)
    {
        _Destinatario = Destinatario;
        _Endereco = Endereco;
        _Referencia = Referencia;
        _Vias = Vias;
        this._Id_Modelo = _Id_Modelo;
        _Nome_Modelo = Nome_Modelo;
        this._Variaveis = _Variaveis;

        this.ProcessoTipo = ProcessoTipo.Relatorio;
        // Names the paired process in type, assembly form; that process casts its constructor
        // argument back to this class.
        this.NomeClasse = "RelProtocolCaixaProcess, ObteRa";
    }
    /// <summary>
    /// Builds an HTML summary with text fields HTML-encoded; the model id and variables are not
    /// shown.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        sb.AppendFormat("<strong>Destinatário</strong>: {0}", WebUtility.HtmlEncode(Convert.ToString(this._Destinatario)));
        sb.Append("<br />");

        sb.AppendFormat("<strong>Endereço</strong>: {0}", WebUtility.HtmlEncode(Convert.ToString(this._Endereco)));
        sb.Append("<br />");

        sb.AppendFormat("<strong>Referência</strong>: {0}", WebUtility.HtmlEncode(Convert.ToString(this._Referencia)));
        sb.Append("<br />");

        sb.AppendFormat("<strong>Número de vias</strong>: {0}", this._Vias);
        sb.Append("<br />");

        sb.AppendFormat("<strong>Modelo</strong>: {0}", WebUtility.HtmlEncode(this._Nome_Modelo));
        sb.Append("<br />");


        return sb.ToString();
    }
}
