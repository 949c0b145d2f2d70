/*
 * Holds the parameters of an internal summary report on a PIX return file, which
 * ResumoRetornoPixProcess receives together with the parsed data. The constructor sets the process
 * type, the class name and zipping on the Processo base. ToString renders the file date, bank
 * code, layout width and file name as an HTML fragment.
 */
using System;
using System.Linq;
using System.Text;

#pragma warning disable CS1591

[Serializable]
public class ResumoRetornoPix : Processo
{

    #region Construtor

    /// <summary>
    /// dataCredito is stored separately from dataArquivo, although LeituraArqRetornoPixProcess
    /// passes the same date for both.
    /// </summary>
    public ResumoRetornoPix(DateTime dataArquivo, DateTime dataCredito, int codigoBanco, int tamanhoLinha, string arquivo, string nomeArquivo, string nomeUsuario)
    {
        _dataArquivo = dataArquivo;
        _dataCredito = dataCredito;
        _codigoBanco = codigoBanco;
        _tamanhoLinha = tamanhoLinha;
        _arquivo = arquivo;
        _nomeArquivo = nomeArquivo;
        _nomeUsuario = nomeUsuario;
        this.ProcessoTipo = ProcessoTipo.ResumoArquivoRetornoInterno;
        this.NomeClasse = "ResumoRetornoPixProcess";
        this.Zipar = true;
    }
    #endregion

    #region Atributos Protegidos
    protected internal DateTime _dataArquivo;
    protected internal DateTime _dataCredito;
    protected internal int _codigoBanco;
    protected internal int _tamanhoLinha;
    protected internal string _arquivo;
    protected internal string _nomeArquivo;
    protected internal string _nomeUsuario;
    protected internal int? _Parametro;
    #endregion

    #region métodos sobrescritos
    /// <summary>
    /// Monta informações
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
        // Each line is a label and a value followed by <br />. The date is written as dd/MM/yyyy,
        // and the line length is followed by "caracteres por linha". The credit date and the file
        // content are not shown.
        StringBuilder sb = new StringBuilder(String.Empty);
        sb.Append("<strong>Relatorio: </strong> Resumo do arquivo de retorno de cobrança");
        sb.Append("<br />");
        sb.AppendFormat("<strong>Data do Arquivo:</strong> {0} ", _dataArquivo.ToString("dd/MM/yyyy"));
        sb.Append("<br />");
        sb.AppendFormat("<strong>Banco:</strong> {0} ", _codigoBanco);
        sb.Append("<br />");
        sb.AppendFormat("<strong>Layout:</strong> {0} caracteres por linha ", _tamanhoLinha);
        sb.Append("<br />");
        sb.AppendFormat("<strong>Nome do arquivo:</strong> {0} ", _nomeArquivo);
        sb.Append("<br />");
        return sb.ToString();
    }

    #endregion
}
