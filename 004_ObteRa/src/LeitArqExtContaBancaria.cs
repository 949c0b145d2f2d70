/*
 * Serializable request that carries what is needed to read a bank statement file: file name, bank,
 * date, data, options, user and key. The full constructor tags it with its process type and the
 * process class name. ToString renders an HTML summary of file, bank and date.
 */
using System;
using System.Text;
using System.Data;

/// <summary>
/// Gestor
/// Tipo:TP_LeitorArqExtratoBancario
/// - Número: Serial Number
/// Descrição:LeitArqExtContaBancaria
/// </summary>

[Serializable()]
public class LeitArqExtContaBancaria : Processo
{
    #region ATRIBUTOS

    protected internal string _Nome_Arquivo;
    protected internal string _NomeBanco;
    protected internal DateTime? _Data;
    protected internal string _Usuario;
    protected internal DataSet _oDs;
    protected internal bool _separarConta;
    protected internal bool _imprimirCodLancto;
    protected internal int _Chave;

    #endregion

    #region CONSTRUTORES
    /// <summary>
    /// Construtor
    /// </summary>
    public LeitArqExtContaBancaria()
    { }

    /// <summary>
    /// Construtor com inicialização de atributos
    /// </summary>
    public LeitArqExtContaBancaria(string nomeArquivo, string nomeBanco, DateTime? data, DataSet oDs, bool separConta, bool imprimirCodLancto, string usuario, int chave)
    {
        this._Nome_Arquivo = nomeArquivo;
        this._NomeBanco = nomeBanco;
        this._Data = data;
        this._Usuario = usuario;
        this._oDs = oDs;
        this._separarConta = separConta;
        this._imprimirCodLancto = imprimirCodLancto;
        this._Chave = chave;

        // Set only by the full constructor; an instance made with the parameterless constructor
        // leaves both values unset.
        base.ProcessoTipo = ProcessoTipo.LeitExtratoBancario;
        base.NomeClasse = "LeitArqExtContaBancariaProcess,ObteRa";
    }
    #endregion

    /// <summary>
    /// sobrecarga do metodo ToString
    /// </summary>
    /// <returns>string</returns>
    public override string ToString()
    {
        StringBuilder sb = new StringBuilder(string.Empty);
        sb.AppendFormat("<strong>Arquivo:</strong> {0}", this._Nome_Arquivo);
        sb.Append("<br />");
        sb.AppendFormat("<strong>Banco:</strong> {0}", this._NomeBanco);
        sb.Append("<br />");
        // A null _Data boxes to null, and Convert.ToDateTime turns that into DateTime.MinValue,
        // shown as 01/01/0001; the slashes follow the current culture's date separator.
        sb.AppendFormat("<strong>Data:</strong> {0}", Convert.ToDateTime(this._Data).ToString("dd/MM/yyyy"));
        sb.Append("<br />");

        return sb.ToString();
    }
}
