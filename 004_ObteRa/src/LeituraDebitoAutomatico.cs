using System;
using System.Xml.Serialization;
using System.Data.Common;
using System.Text;

/// <summary>
/// Classe responsável por guardar os parametros informados na tela e serializar antes de ser gravado na base 
/// de dados para ser disparado a classe LeituraDebitoAutomaticoProcess
/// </summary>
[Serializable()]
public class LeituraDebitoAutomatico : Processo
{
    #region Propriedades

    /// <summary>
    /// Data do arquivo
    /// </summary>
    protected internal DateTime _dataArquivo;

    /// <summary>
    /// Data de crédito
    /// </summary>
    protected internal DateTime _dataCredito;

    /// <summary>
    /// Código do Banco
    /// </summary>
    protected internal int _codigoBanco;

    /// <summary>
    /// Tamanho de linha
    /// </summary>
    protected internal int _tamanhoLinha;

    /// <summary>
    /// Nome do arquivo em Disco
    /// </summary>
    protected internal string _arquivo;

    /// <summary>
    /// Nome do arquivo
    /// </summary>
    protected internal string _nomeArquivo;

    /// <summary>
    /// Usuário logado
    /// </summary>
    protected internal string _usuario;

    /// <summary>
    /// Número da remessa do acompanhamento
    /// </summary>
    protected internal int _remessa;

    /// <summary>
    /// Conta bancária do usuário
    /// </summary>
    protected internal int _contaBancaria;

    /// <summary>
    /// Indica que é a execução deve vir do gerenciador
    /// </summary>
    protected internal bool _gerenciador;

    #endregion
    #region Construtores

    /// <summary>
    /// Construtor padrão
    /// </summary>
    public LeituraDebitoAutomatico(DateTime dataArquivo, DateTime dataCredito, int codigoBanco, int tamanhoLinha, string arquivo, string nomeArquivo, string usuario, int remessa, int contaBancaria)
    {
        // These fields are what gets serialized and stored, so the process named in NomeClasse can
        // read them back later.
        _dataArquivo = dataArquivo;
        _dataCredito = dataCredito;
        _codigoBanco = codigoBanco;
        _tamanhoLinha = tamanhoLinha;
        _arquivo = arquivo;
        _nomeArquivo = nomeArquivo;
        _usuario = usuario;
        _remessa = remessa;
        _contaBancaria = contaBancaria;
        // This constructor always clears _gerenciador. Use the overload below for runs started by
        // the manager.
        _gerenciador = false;

        // ProcessoTipo and NomeClasse together select the process class that handles this job. The
        // name must match that class exactly, because it is stored as a string.
        this.ProcessoTipo = ProcessoTipo.DebitoAutomatico;
        this.NomeClasse = "LeituraDebitoAutomaticoProcess";
        // Zipar is always set to true for this job, in both constructors.
        this.Zipar = true;
    }

    /// <summary>
    /// Construtor que originado  pelo gerenciador de conciliações
    /// </summary>
    public LeituraDebitoAutomatico(DateTime dataArquivo, DateTime dataCredito, int codigoBanco, int tamanhoLinha, string arquivo, string nomeArquivo, string usuario, int remessa, int contaBancaria, bool gerenciador)
    {
        // Same as the constructor above, except _gerenciador comes from the caller.
        _dataArquivo = dataArquivo;
        _dataCredito = dataCredito;
        _codigoBanco = codigoBanco;
        _tamanhoLinha = tamanhoLinha;
        _arquivo = arquivo;
        _nomeArquivo = nomeArquivo;
        _usuario = usuario;
        _remessa = remessa;
        _contaBancaria = contaBancaria;
        _gerenciador = gerenciador;

        this.ProcessoTipo = ProcessoTipo.DebitoAutomatico;
        this.NomeClasse = "LeituraDebitoAutomaticoProcess";
        this.Zipar = true;
    }

    #endregion

    #region Métodos sobrescritos

    /// <summary>
    /// Produces the HTML summary used in logs. Credit date, stored file path and user are not
    /// included. The file date is formatted as dd/MM/yyyy, and _tamanhoLinha is shown as the layout
    /// width in characters per line.
    /// </summary>
    public override string ToString()
    {
        StringBuilder sbLog = new StringBuilder(string.Empty);

        sbLog.Append("<strong>Processo: </strong> Processamento da leitura de débito automático");
        sbLog.Append("<br />");
        sbLog.AppendFormat("<strong>Banco:</strong> {0} ", this._codigoBanco);
        sbLog.Append("<br />");
        sbLog.AppendFormat("<strong>Conta bancária:</strong> {0} ", this._contaBancaria);
        sbLog.Append("<br />");
        sbLog.AppendFormat("<strong>Número da remessa:</strong> {0} ", this._remessa);
        sbLog.Append("<br />");
        sbLog.AppendFormat("<strong>Data do Arquivo:</strong> {0} ", this._dataArquivo.ToString("dd/MM/yyyy"));
        sbLog.Append("<br />");
        sbLog.AppendFormat("<strong>Layout:</strong> {0} caracteres por linha ", this._tamanhoLinha);
        sbLog.Append("<br />");
        sbLog.AppendFormat("<strong>Nome do arquivo:</strong> {0} ", this._nomeArquivo);
        sbLog.Append("<br />");

        return sbLog.ToString();
    }
    #endregion
}
