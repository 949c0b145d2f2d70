
/*
 * Holds the filters of a lot summary request and turns them into a single Stimulsoft report.
 * ResumoLotesBaixa carries the lot range, period, bank account, bank and user, and records
 * ResumoLotesBaixaProcess as its NomeClasse. RelOcorrenciasBaixaProcess.ResumoGeral creates one of
 * these requests and runs it. The process calls CNDSP_RESUMO_GERAL_LOTES, names the four result
 * sets by position, loads the summary template and lists one TipoArquivo. Imprimir must run before
 * the output members, which read that list and the built report.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Collections;
using System.Text;
using System.Web.Security;

using ObteRa.Properties;
using DALTelmerix;

using Stimulsoft.Report;
using SyvaVia;

[Serializable]
public class ResumoLotesBaixa : Processo
{
	#region  [Parâmetros]

	/// <summary>
	/// Nullable filters, passed to the procedure exactly as they are held.
	/// </summary>
	protected internal int? _iLoteInicial;
	protected internal int? _iLoteFinal;
	protected internal DateTime? _dtInicial;
	protected internal DateTime? _dtFinal;
	protected internal int? _iContaBancaria;
	protected internal int? _iBanco;
	/// <summary>
	/// User name kept with the request; the procedure call here does not receive it.
	/// </summary>
	protected internal String _Usuario;
	#endregion
	#region  [Construtores]

	/// <summary>
	/// Takes the user name from the current membership user, so the call throws a null reference
	/// when no user is logged in. The seven-argument form avoids this lookup.
	/// </summary>
	public ResumoLotesBaixa(int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, int? iBanco)
	{
		this.Construtor(iLoteInicial, iLoteFinal, dtInicial, dtFinal, iContaBancaria, Membership.GetUser().UserName, iBanco);
	}

	public ResumoLotesBaixa(int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, String usuario, int? iBanco)
	{
		this.Construtor(iLoteInicial, iLoteFinal, dtInicial, dtFinal, iContaBancaria, usuario, iBanco);
	}

	/// <summary>
	/// Shared body of both constructors. Besides storing the filters, it marks the request as
	/// Geracao and records ResumoLotesBaixaProcess as NomeClasse.
	/// </summary>
	public void Construtor(int? iLoteInicial, int? iLoteFinal, DateTime? dtInicial, DateTime? dtFinal, int? iContaBancaria, String usuario, int? iBanco)
	{
		this._iLoteInicial = iLoteInicial;
		this._iLoteFinal = iLoteFinal;
		this._dtInicial = dtInicial;
		this._dtFinal = dtFinal;
		this._iContaBancaria = iContaBancaria;
		this._Usuario = usuario;
		this._iBanco = iBanco;

		base.ProcessoTipo = ProcessoTipo.Geracao;
		base.NomeClasse = "ResumoLotesBaixaProcess";
	}

	#endregion

	/// <summary>
	/// Builds an HTML description of the request, with one line per filter that was given. The
	/// batch and period lines check only the start value; a null end value is shown empty.
	/// </summary>
	public override String ToString()
	{
		StringBuilder oStr = new StringBuilder(string.Empty);
		oStr.Append("<strong>Relatório</strong>: Resumo de Lotes de baixa");
		oStr.Append("<br />");

		if (this._iLoteInicial != null)
		{
			oStr.AppendFormat("<strong>Lotes</strong>: {0} até {1}", this._iLoteInicial.ToString(), this._iLoteFinal.ToString());
			oStr.Append("<br />");
		}

		if (this._dtInicial != null)
		{
			oStr.AppendFormat("<strong>Período:</strong> {0} até {1}", this._dtInicial.Value.ToString("dd/MM/yyyy"), this._dtFinal?.ToString("dd/MM/yyyy"));
			oStr.Append("<br />");
		}

		if (this._iContaBancaria != null)
		{
			oStr.AppendFormat("<strong>Conta bancária:</strong> {0}", this._iContaBancaria);
			oStr.Append("<br />");
		}

		if (this._iBanco != null)
		{
			oStr.AppendFormat("<strong>Banco:</strong> {0}", this._iBanco);
			oStr.Append("<br />");
		}

		return oStr.ToString();
	}
}
public class ResumoLotesBaixaProcess : IMultiplosRelatoriosProcess, IRelatoriosApp, IDisposable
{
	#region  [Atributos]

	/// <summary>
	/// Summary report built by ImprimirBase. Relatorio returns bytes only when this is set.
	/// </summary>
	private StiReport _Report;
	private StimulReportProcess oSR;
	private ResumoLotesBaixa _ResumoLotesBaixa;

	/// <summary>
	/// Entries built by Imprimir; each call adds at most one.
	/// </summary>
	private ArrayList _oList;
	private int _IdSolicitacao;
	private int _TipoArquivo;
	private int _CodigoSistema;

	private string _ArquivoGerado = string.Empty;
	private string _StringConexao = string.Empty;
	private string _Mensagem_Retorno_ComConteudo = string.Empty;
	private string _Mensagem_Retorno_SemConteudo = string.Empty;

	#endregion

	#region  [Construtores]

	/// <summary>
	/// Leaves the connection string empty and the system code at 0, so both are taken from
	/// BaseUtility.
	/// </summary>
	public ResumoLotesBaixaProcess(object oResumoLotesBaixa)
	{
		try
		{
			this._ResumoLotesBaixa = (ResumoLotesBaixa)oResumoLotesBaixa;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// Keeps the system code as given. ProcessaQuery replaces a 0 only when the connection string
	/// is empty.
	/// </summary>
	public ResumoLotesBaixaProcess(object oResumoLotesBaixa, String StringConexao, int codigoSistema)
	{
		try
		{
			this._ResumoLotesBaixa = (ResumoLotesBaixa)oResumoLotesBaixa;
			this._StringConexao = StringConexao;
			this._CodigoSistema = codigoSistema;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}


	/// <summary>
	/// As in the detail process, cleanup happens only when a connection string is set, and Dispose
	/// only suppresses finalization.
	/// </summary>
	~ResumoLotesBaixaProcess()
	{
		if (!string.IsNullOrWhiteSpace(this._StringConexao))
		{
			if (this._Report != null)
				this._Report.Dispose();

			if (this.oSR != null)
				this.oSR = null;

			if (this._ResumoLotesBaixa != null)
				this._ResumoLotesBaixa = null;

			Dispose();
		}
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
	}

	#endregion

	#region  [IProcess]

	public int TipoArquivoSaida()
	{
		if (this._oList.Count > 1)
			return 0;

		return 2;
	}

	public String NomeArqSaida()
	{
		// These names are fixed and not taken from the entry, so they differ from the timestamped
		// name ImprimirBase gives it.
		if (this._oList.Count > 1)
			return "ResumoGeralLotes.zip";

		return "ResumoGeralLotes.pdf";
	}

	#endregion

	#region  [IRelatoriosApp]

	#region  [Public Properties]

	public String StringConexao
	{
		get { return this._StringConexao; }
		set { this._StringConexao = value; }
	}

	public int CodigoSistema
	{
		get { return this._CodigoSistema; }
		set { this._CodigoSistema = value; }
	}
	public string Mensagem_Retorno_ComConteudo
	{
		get { return this._Mensagem_Retorno_ComConteudo; }
		set { this._Mensagem_Retorno_ComConteudo = value; }
	}
	public string Mensagem_Retorno_SemConteudo
	{
		get { return this._Mensagem_Retorno_SemConteudo; }
		set { this._Mensagem_Retorno_SemConteudo = value; }
	}
	public String ArquivoGerado { get { return this._ArquivoGerado; } }

	public int Codigo_Empresa
	{
		get { throw new Exception("The method or operation is not implemented."); }
	}

	public int IdSolicitacao { get => this._IdSolicitacao; set => this._IdSolicitacao = value; }

	public int LinhasAfetadas
	{
		get { throw new Exception("The method or operation is not implemented."); }
	}

	public int TipoArquivo { get => this._TipoArquivo; set => this._TipoArquivo = value; }

	#endregion

	public ArrayList Imprimir()
	{
		try
		{
			//Inicializa o arraylist
			this._oList = new ArrayList();

			// No validation step runs here; each call recreates the list and builds the report.
			this.ImprimirBase();

			return this._oList;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message);
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	public byte[] Relatorio()
	{
		try
		{
			if (this._Report != null)
			{
				// Exports only the report this instance built. There is no fallback to list
				// entries, so without a built report the result is null.
				return this.oSR.ExportaPdf();
			}

			return null;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message);
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	public void GerarPdf()
	{
		try
		{
			// Built once before the loop with a two-digit year and the time of day; a millisecond
			// of 7 ends the name in 007. This local hides the field, and the field is set only
			// when a report entry is exported.
			string _ArquivoGerado = $"ResumoGeralLotes-_{DateTime.Now:ddMMyyHHmmss}{DateTime.Now.Millisecond:00#}.pdf";

			foreach (object o in this._oList)
			{
				if (o is TipoArquivo _)
				{
					if (((TipoArquivo)o).Arquivo is StiReport)
					{
						this.oSR = new StimulReportProcess((Stimulsoft.Report.StiReport)((TipoArquivo)o).Arquivo);
						this.oSR.ExportaPdf(this._ResumoLotesBaixa.DiretorioGerado + @"\" + _ArquivoGerado);
						this._ArquivoGerado = _ArquivoGerado;
					}
				}
			}
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message);
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	#endregion

	#region  [Métodos Privados da Classe]

	private void ProcessaQuery()
	{
		DataSet Ds = new DataSet();

		// Local copy keeps _CodigoSistema unchanged. Without a connection string, a code of 0 is
		// replaced by the one from BaseUtility.
		int aCodigoSistema = this._CodigoSistema;

		String SString = string.Empty;
		if (String.IsNullOrWhiteSpace(this._StringConexao))
		{
			SString = BaseUtility.Retorna_StringConexao();
			if (aCodigoSistema == 0)
				aCodigoSistema = BaseUtility.GetCodigoSistema();
		}
		else
			SString = this._StringConexao;

		csDALTelmerix _oDALTelmerix = new csDALTelmerix(SString, "System.Data.SqlClient", false);
		DbCommand Cmd = _oDALTelmerix.Cria_Comando("CNDSP_RESUMO_GERAL_LOTES");

		Cmd.CommandType = System.Data.CommandType.StoredProcedure;

		// Seven parameters: the six filters first, then the system code last. Unlike the detail
		// query, there is no report-type parameter.
		DbParameter[] Param = new DbParameter[7];
		Param[0] = _oDALTelmerix.Cria_Parametro("@p_LoteInicial");
		Param[1] = _oDALTelmerix.Cria_Parametro("@p_LoteFinal");
		Param[2] = _oDALTelmerix.Cria_Parametro("@p_DataInicial");
		Param[3] = _oDALTelmerix.Cria_Parametro("@p_DataFinal");
		Param[4] = _oDALTelmerix.Cria_Parametro("@p_ContaBancaria");
		Param[5] = _oDALTelmerix.Cria_Parametro("@p_Banco");
		Param[6] = _oDALTelmerix.Cria_Parametro("@p_CodigoSistema");

		for (int i = 0; i < Param.Length; i++)
		{
			Param[i].IsNullable = true;
		}

		Param[0].Value = this._ResumoLotesBaixa._iLoteInicial;
		Param[1].Value = this._ResumoLotesBaixa._iLoteFinal;
		Param[2].Value = this._ResumoLotesBaixa._dtInicial;
		Param[3].Value = this._ResumoLotesBaixa._dtFinal;
		Param[4].Value = this._ResumoLotesBaixa._iContaBancaria;
		Param[5].Value = this._ResumoLotesBaixa._iBanco;
		Param[6].Value = aCodigoSistema;

		Cmd.Parameters.AddRange(Param);
		
		try
		{
			_oDALTelmerix.ExecuteQuery(ref Cmd, ref Ds, "table");
			// Stored on the request object, where ImprimirBase reads it.
			this._ResumoLotesBaixa.Ds = Ds;
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message);
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	private void ImprimirBase()
	{
		try
		{
			//Processa a query
			this.ProcessaQuery();

			// No entry is added when there are no tables or the third set is empty. Imprimir then
			// returns an empty list, and ResumoGeral adds nothing.
			if (this._ResumoLotesBaixa.Ds.Tables.Count == 0 || this._ResumoLotesBaixa.Ds.Tables[2].Rows.Count == 0)
				return;
			
			// Names the four result sets by position for the data registered below, so the
			// procedure must keep returning them in this order.
			this._ResumoLotesBaixa.Ds.Tables[0].TableName = "LOGOTIPO";
			this._ResumoLotesBaixa.Ds.Tables[1].TableName = "resumo_lotes_12";
			this._ResumoLotesBaixa.Ds.Tables[2].TableName = "resumo_conta_bancaria";
			this._ResumoLotesBaixa.Ds.Tables[3].TableName = "TITULOS";
			
			//Verifica se existe o relatório
			if (this._Report != null)
			{
				// A repeated call disposes the previous report before building a new one.
				this._Report.Dispose();
				this.oSR = null;
			}

			this._Report = new StiReport();
			// Loads the summary template from resources, then registers the renamed tables and
			// synchronizes the dictionary. No report variables are added.
			this._Report.Load(Resource_Stimul.RelOcorrenciasBaixa_ResumoGeral);
			this.oSR = new StimulReportProcess(this._Report);

			this._Report.RegData(this._ResumoLotesBaixa.Ds, false);
			this._Report.Dictionary.Synchronize();

			//Instancia no oList

			String FileName = $"ResumoGeralLotes_{DateTime.Now:ddMMyyyy}{DateTime.Now.Millisecond:00#}.pdf";
			// The entry's name uses a four-digit year and no time of day, unlike the name GerarPdf
			// writes.
			this._oList.Add(new TipoArquivo(2, FileName, this._Report));
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message);
		}
		catch (GoExceptionOperacional ex)
		{
			throw new GoExceptionOperacional(ex.Message);
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message); 
		}
	}


	#endregion

}
