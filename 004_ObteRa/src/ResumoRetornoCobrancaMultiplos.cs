/*
 * Holds a file identifier, log text and two optional values for a summary request, and renders an
 * HTML description of it.
 */
using System;
using System.Text;

[Serializable]
public class ResumoRetornoCobrancaMultiplos : Processo
{
	#region  [Parâmetros]

	protected internal int _idArquivo;
	protected internal string _DadosLog;
	protected internal int? _id_cobranca;
	protected internal int? _parametro;
	#endregion

	#region  [Construtores]

	public ResumoRetornoCobrancaMultiplos(int idArquivo, string DadosLog, int? id_cobranca, int? parametro)
	{
		this._idArquivo = idArquivo;
		this._DadosLog = DadosLog;
		this._id_cobranca = id_cobranca;
		this._parametro = parametro;

		// Marks the request as Geracao with Zipar on, and records its process class under a dotted
		// name.
		base.ProcessoTipo = ProcessoTipo.Geracao;
		base.NomeClasse = "ObteRaProcess.ResumoRetornoCobrancaMultiplosProcess";
		base.Zipar = true;
	}

	#endregion

	/// <summary>
	/// Shows only the file identifier and the log text; _id_cobranca and _parametro do not appear.
	/// </summary>
	public override string ToString()
	{
		var oStr = new StringBuilder(string.Empty);
		oStr.Append("<strong>Relatorio: </strong> Resumo do arquivo de retorno de cobrança");
		oStr.Append("<br />");

		oStr.AppendFormat("<strong>Nº do acompanhamento:</strong> {0} ", this._idArquivo.ToString());
		oStr.Append("<br />");

		// _DadosLog is appended as plain text, not as a format string.
		oStr.Append(this._DadosLog);
		oStr.Append("<br />");
		return oStr.ToString();
	}

}
