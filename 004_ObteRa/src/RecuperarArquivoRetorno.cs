/*
 * Serializable description of a request to retrieve a return file: the file id, log text and
 * processing type. Both constructors tag it as a CNDCobranca process and name
 * RecuperarArquivoRetornoProcess, the class whose constructor takes this object and casts it back.
 * ToString renders an HTML summary of the request.
 */
using System;
using System.Text;
using DALTelmerix;
using System.Data.Common;


[Serializable]
public class RecuperarArquivoRetorno : Processo
{

    /// <summary>
    /// The id looked up in sgArquivos_Retorno by the process class.
    /// </summary>
    protected internal int _idArquivo;
    protected internal string _DadosLog;
    protected internal int _TipoProcessamento;


    /// <summary>
    /// Leaves the processing type at 0, which ToString shows as a billing return file.
    /// </summary>
    public RecuperarArquivoRetorno(int idArquivo, string DadosLog)
    {
        this._idArquivo = idArquivo;
        this._DadosLog = DadosLog;
        this._TipoProcessamento = 0;

        base.ProcessoTipo = ProcessoTipo.CNDCobranca;
        base.NomeClasse = "RecuperarArquivoRetornoProcess";
    }

    public RecuperarArquivoRetorno(int idArquivo, string DadosLog, int TipoProcessamento)
    {
        this._idArquivo = idArquivo;
        this._DadosLog = DadosLog;
        this._TipoProcessamento = TipoProcessamento;

        base.ProcessoTipo = ProcessoTipo.CNDCobranca;
        base.NomeClasse = "RecuperarArquivoRetornoProcess";
    }

    public override string ToString()
    {
        StringBuilder StrB = new StringBuilder(string.Empty);
        string Processo = string.Empty;

        // Only 0, 1 and 5 have their own labels; any other value shows the automatic-debit label.
        // For example, 3 gives "Arquivo de Retorno de Débito Automático".
        if (this._TipoProcessamento == 0)
            Processo = "Arquivo de Retorno de Cobrança";
        else if(this._TipoProcessamento == 1)
            Processo = "Arquivo de Retorno do Pagamento Eletrônico";
        else if  (this._TipoProcessamento == 5)
            Processo = "Arquivo de Retorno de Cobrança Pix";
        else
            Processo = "Arquivo de Retorno de Débito Automático";

        StrB.AppendFormat("<strong>Processo:</strong> {0}", Processo);
        StrB.Append("<br />");
        StrB.AppendFormat("<strong>Nº do acompanhamento:</strong> {0}", this._idArquivo.ToString());
        StrB.Append("<br />");
        // Appended as literal text, so braces in the log text are kept as they are.
        StrB.Append(this._DadosLog);
        StrB.Append("<br />");

        return StrB.ToString();
    }
}
