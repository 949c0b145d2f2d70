/*
 * Holds a file's dates, bank code, line length, contents, name and user for a summary request, and
 * renders an HTML description of it.
 */
using System;
using System.Text;

[Serializable]
public class ResumoRetornoCobranca : Processo
{
	#region  [Parâmetros]

	protected internal DateTime _dataArquivo;
	protected internal DateTime _dataCredito;
	protected internal int _codigoBanco;
	protected internal int _tamanhoLinha;
	protected internal string _arquivo;
	protected internal string _nomeArquivo;
	protected internal string _nomeUsuario;
	protected internal int? _Parametro;
	#endregion

	#region  [Construtores]

	public ResumoRetornoCobranca(DateTime dataArquivo, DateTime dataCredito, int codigoBanco, int tamanhoLinha, string arquivo, String nomeArquivo, String nomeUsuario, int? parametro)
	{
		this._dataArquivo = dataArquivo;
		this._dataCredito = dataCredito;
		this._codigoBanco = codigoBanco;
		this._tamanhoLinha = tamanhoLinha;
		this._arquivo = arquivo;
		this._nomeArquivo = nomeArquivo;
		this._nomeUsuario = nomeUsuario;
		this._Parametro = parametro;

		// default(ProcessoTipo) is the enum's zero value, not the Geracao that the other requests
		// set; Zipar is switched on.
		base.ProcessoTipo = default(ProcessoTipo);
		base.NomeClasse = "ObteRaProcess.ResumoRetornoCobrancaProcess";
		base.Zipar = true;
	}

	#endregion

	/// <summary>
	/// Lists the file date, bank code, line length and file name. The credit date, the file
	/// contents, the user and _Parametro are not shown.
	/// </summary>
	public override string ToString()
	{
		var oStr = new StringBuilder(string.Empty);
		oStr.Append("<strong>Relatorio: </strong> Resumo do arquivo de retorno de cobrança");
		oStr.Append("<br />");

		oStr.AppendFormat("<strong>Data do Arquivo:</strong> {0} ", this._dataArquivo.ToString("dd/MM/yyyy"));
		oStr.Append("<br />");

		oStr.AppendFormat("<strong>Banco:</strong> {0} ", this._codigoBanco);
		oStr.Append("<br />");

		oStr.AppendFormat("<strong>Layout:</strong> {0} caracteres por linha ", this._tamanhoLinha);
		oStr.Append("<br />");

		oStr.AppendFormat("<strong>Nome do arquivo:</strong> {0} ", this._nomeArquivo);
		oStr.Append("<br />");

		return oStr.ToString();
	}
}
