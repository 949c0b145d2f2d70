/*
 * Builds one or two Stimulsoft reports from stored-procedure results and hands them out as
 * TipoArquivo entries in a shared list. Imprimir must run first. It may run a validation
 * procedure, then, going by the request's _TipoRelatorio, it builds the detail report from
 * CNDSP_OCORRENCIAS_BAIXA, asks ResumoLotesBaixaProcess for the general summary, or does both.
 * TipoArquivoSaida, NomeArqSaida, Relatorio and GerarPdf then read that list, while _Report and
 * _oSR keep the detail report this instance built. When no connection string is set, the
 * connection and the system code come from BaseUtility, and messages go to the web session instead
 * of the message properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

using DALTelmerix;

using Stimulsoft.Report;


using Stimul = ObteRa.Properties.Resource_Stimul;
using ZENRERIX.Class.Processo;
using SyvaVia;

public class RelOcorrenciasBaixaProcess : IMultiplosRelatoriosProcess, IRelatoriosApp, IDisposable
{
	/// <summary>
	/// Detail report built by ImprimirBase. Relatorio exports it directly whenever it is set, and
	/// it is disposed before a new one replaces it.
	/// </summary>
	private StiReport _Report;
	/// <summary>
	/// Export wrapper for the report prepared last. Relatorio and GerarPdf overwrite it when they
	/// export list entries.
	/// </summary>
	private StimulReportProcess _oSR;

	private RelOcorrenciasBaixa _RelOcorrenciasBaixa;

	/// <summary>
	/// Output entries collected by Imprimir. The list is created there, so the output-type and
	/// file-name members need Imprimir to have run.
	/// </summary>
	private ArrayList _oList;
	private int _IdSolicitacao;
	private int _CodigoSistema;
	private int _TipoArquivo;

	private string _ArquivoGerado = string.Empty;
	private string _StringConexao = string.Empty;
	private string _Mensagem_Retorno_ComConteudo = string.Empty;
	private string _Mensagem_Retorno_SemConteudo = string.Empty;

	#region  [Construtores]

	/// <summary>
	/// Leaves the connection string empty and the system code at 0, so queries take both from
	/// BaseUtility and messages go to the session. An argument of the wrong type fails the cast and
	/// is rethrown as a plain Exception with the same message.
	/// </summary>
	public RelOcorrenciasBaixaProcess(object oRelOcorrenciasBaixa)
	{
		try
		{
			this._RelOcorrenciasBaixa = (RelOcorrenciasBaixa)oRelOcorrenciasBaixa;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// Sets the system code to 50, which makes Imprimir skip the validation procedure.
	/// </summary>
	public RelOcorrenciasBaixaProcess(object oRelOcorrenciasBaixa, string StringConexao)
	{
		try
		{
			this._RelOcorrenciasBaixa = (RelOcorrenciasBaixa)oRelOcorrenciasBaixa;
			this._StringConexao = StringConexao;
			this._CodigoSistema = 50;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// Any system code other than 50 makes Imprimir run the validation procedure before building
	/// reports.
	/// </summary>
	public RelOcorrenciasBaixaProcess(object oRelOcorrenciasBaixa, string StringConexao, int CodigoSistema)
	{
		try
		{
			this._RelOcorrenciasBaixa = (RelOcorrenciasBaixa)oRelOcorrenciasBaixa;
			this._StringConexao = StringConexao;
			this._CodigoSistema = CodigoSistema;
		}
		catch (Exception ex)
		{
			throw new Exception(ex.Message);
		}
	}

	/// <summary>
	/// The report is released only for instances created with a connection string. Dispose does
	/// nothing but suppress finalization, so calling it does not release the report.
	/// </summary>
	~RelOcorrenciasBaixaProcess()
	{
		if (!String.IsNullOrWhiteSpace(this._StringConexao))
		{
			if (this._Report != null)
				this._Report.Dispose();

			if (this._oSR != null)
				this._oSR = null;

			if (this._RelOcorrenciasBaixa != null)
				this._RelOcorrenciasBaixa = null;

			Dispose();
		}
	}

	public void Dispose()
	{
		GC.SuppressFinalize(this);
	}

	#endregion

	#region  [IProcess]

	/// <summary>
	/// More than one entry gives 0, which goes with the zip name from NomeArqSaida. Otherwise it
	/// gives 2, the type that ImprimirBase assigns to its entry.
	/// </summary>
	public int TipoArquivoSaida()
	{
		if (this._oList.Count > 1)
			return 0;

		return 2;
	}

	public String NomeArqSaida()
	{
		if (this._oList.Count > 1)
			return "RelOcorrenciasBaixa.zip";

		// With a single entry, the output takes that entry's own name, such as the timestamped
		// detail name or the summary's name.
		return ((TipoArquivo)this._oList[0]).Nome;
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
			// Code 50, set by the two-argument constructor, skips validation. Any other value runs
			// CNDSP_REL_OCORRENCIAS_BAIXA first; an operational error there is recorded as a
			// message and does not stop the reports.
			if (this._CodigoSistema != 50)
				this.ProcessaValidacao();

			// A new list on each call, so entries from an earlier call are not carried over.
			this._oList = new ArrayList();

			//Verifica o tipo do relatório
			switch (this._RelOcorrenciasBaixa._TipoRelatorio)
			{
				// 0 builds only the detail report, 1 only the general summary, and 2 both in that
				// order, so the detail entry comes first. Any other value returns an empty list.
				case 0:
					this.ImprimirBase();
					break;

				case 1:
					this.ResumoGeral();
					break;

				case 2:
					this.ImprimirBase();
					this.ResumoGeral();
					break;
				default:
					break;
			}

			return this._oList;
		}
		catch (GoException ex)
		{
			// Each handler rebuilds an exception of the same type from the message alone, so
			// callers get the type and text but not the original stack trace.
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
			// When this instance built the detail report, that report is exported even if the list
			// also holds the summary; the summary is then not part of the returned bytes.
			if (this._Report != null)
				return this._oSR.ExportaPdf();

			// Without a detail report, a list of exactly one report entry is exported and its name
			// recorded; type 1 gives such a list with the summary alone. An empty or longer list,
			// or a non-report entry, yields null.
			if (this._oList.Count == 1)
			{
				foreach (object o in this._oList)
				{
					if (o is TipoArquivo _)
					{
						if (((TipoArquivo)o).Arquivo is Stimulsoft.Report.StiReport)
						{
							this._oSR = new StimulReportProcess((Stimulsoft.Report.StiReport)((TipoArquivo)o).Arquivo);
							this._ArquivoGerado = ((TipoArquivo)o).Nome;
							return this._oSR.ExportaPdf();
						}
					}
				}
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
			// Writes each report entry to DiretorioGerado, a backslash and the entry's name. _oSR
			// is replaced for each entry, and _ArquivoGerado ends up holding the last entry's
			// name.
			foreach (object o in this._oList)
			{
				if (o is TipoArquivo _)
				{
					if (((TipoArquivo)o).Arquivo is Stimulsoft.Report.StiReport)
					{
						this._oSR = new StimulReportProcess((Stimulsoft.Report.StiReport)((TipoArquivo)o).Arquivo);
						this._oSR.ExportaPdf(this._RelOcorrenciasBaixa.DiretorioGerado + @"\" + ((TipoArquivo)o).Nome);
						this._ArquivoGerado = ((TipoArquivo)o).Nome;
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
		// Local copy, so the fallback below leaves _CodigoSistema itself unchanged.
		int aCodigoSistema = this._CodigoSistema;

		String SString = string.Empty;
		// Only without a configured connection string are the connection, and a system code of 0,
		// taken from BaseUtility. A given connection string keeps the code as it is, 0 included.
		if (String.IsNullOrWhiteSpace(this._StringConexao))
		{
			SString = BaseUtility.Retorna_StringConexao();
			if (aCodigoSistema == 0)
				aCodigoSistema = BaseUtility.GetCodigoSistema();
		}
		else
			SString = this._StringConexao;

		csDALTelmerix _oDALTelmerix = new csDALTelmerix(SString, "System.Data.SqlClient", false);
		DbCommand Cmd = _oDALTelmerix.Cria_Comando("CNDSP_OCORRENCIAS_BAIXA");

		Cmd.CommandType = System.Data.CommandType.StoredProcedure;

		DbParameter[] Param = new DbParameter[11];
		// The eleven parameters match those of ProcessaValidacao in order and value, except for
		// the system code.
		Param[0] = _oDALTelmerix.Cria_Parametro("@p_TipoRel");
		Param[1] = _oDALTelmerix.Cria_Parametro("@p_LoteInicial");
		Param[2] = _oDALTelmerix.Cria_Parametro("@p_LoteFinal");
		Param[3] = _oDALTelmerix.Cria_Parametro("@p_DataInicial");
		Param[4] = _oDALTelmerix.Cria_Parametro("@p_DataFinal");
		Param[5] = _oDALTelmerix.Cria_Parametro("@p_ContaBancaria");
		Param[6] = _oDALTelmerix.Cria_Parametro("@p_bSeparaPorLote");
		Param[7] = _oDALTelmerix.Cria_Parametro("@p_bPagosSemMulta");
		Param[8] = _oDALTelmerix.Cria_Parametro("@p_bSomenteOcorrencias");
		Param[9] = _oDALTelmerix.Cria_Parametro("@p_Cod_Sistema");
		Param[10] = _oDALTelmerix.Cria_Parametro("@p_Banco");

		for (int i = 0; i < Param.Length; i++)
		{
			Param[i].IsNullable = true;
		}

		// @p_TipoRel is always 0 here, whatever _TipoRelatorio selected; the report type only
		// decides which reports Imprimir builds.
		Param[0].Value = 0;
		Param[1].Value = this._RelOcorrenciasBaixa._iLoteInicial;
		Param[2].Value = this._RelOcorrenciasBaixa._iLoteFinal;
		Param[3].Value = this._RelOcorrenciasBaixa._dtInicial;
		Param[4].Value = this._RelOcorrenciasBaixa._dtFinal;
		Param[5].Value = this._RelOcorrenciasBaixa._iContaBancaria;
		Param[6].Value = this._RelOcorrenciasBaixa._bSeparaPorLote;
		Param[7].Value = this._RelOcorrenciasBaixa._bPagosSemMulta;
		Param[8].Value = this._RelOcorrenciasBaixa._bSomenteOcorrencia;
		Param[9].Value = aCodigoSistema;
		Param[10].Value = this._RelOcorrenciasBaixa._iBanco;

		Cmd.Parameters.AddRange(Param);

		try
		{
			// The result sets are stored on the request object, where ImprimirBase reads them by
			// position.
			_oDALTelmerix.ExecuteQuery (ref Cmd, ref Ds, "table");
			this._RelOcorrenciasBaixa.Ds = Ds;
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

	private void ProcessaValidacao()
	{
		// Clears the messages before the call so that text from a previous run does not remain.
		// Without a connection string it clears both session keys; otherwise it clears the two
		// properties.
		if (string.IsNullOrWhiteSpace(this._StringConexao))
		{
			System.Web.HttpContext.Current.Session["MENSAGEM" + BaseUtility.GetSiglaSistema() + "@BaixaArqRetornoCobranca"] = "";
			System.Web.HttpContext.Current.Session["MENSAGEM" + BaseUtility.GetSiglaSistema() + "@RelOcorrenciasBaixa"] = "";
		}
		else
		{
			this._Mensagem_Retorno_SemConteudo = "";
			this._Mensagem_Retorno_ComConteudo = "";
		}

		string SString = string.Empty;
		if (string.IsNullOrWhiteSpace(this._StringConexao))
			SString = BaseUtility.Retorna_StringConexao();
		else
			SString = this._StringConexao;

		csDALTelmerix _oDALTelmerix = new csDALTelmerix(SString, "System.Data.SqlClient", false);
		DbCommand Cmd = _oDALTelmerix.Cria_Comando("CNDSP_REL_OCORRENCIAS_BAIXA");

		Cmd.CommandType = System.Data.CommandType.StoredProcedure;

		DbParameter[] Param = new DbParameter[11];
		Param[0] = _oDALTelmerix.Cria_Parametro("@p_TipoRel");
		Param[1] = _oDALTelmerix.Cria_Parametro("@p_LoteInicial");
		Param[2] = _oDALTelmerix.Cria_Parametro("@p_LoteFinal");
		Param[3] = _oDALTelmerix.Cria_Parametro("@p_DataInicial");
		Param[4] = _oDALTelmerix.Cria_Parametro("@p_DataFinal");
		Param[5] = _oDALTelmerix.Cria_Parametro("@p_ContaBancaria");
		Param[6] = _oDALTelmerix.Cria_Parametro("@p_bSeparaPorLote");
		Param[7] = _oDALTelmerix.Cria_Parametro("@p_bPagosSemMulta");
		Param[8] = _oDALTelmerix.Cria_Parametro("@p_bSomenteOcorrencias");
		Param[9] = _oDALTelmerix.Cria_Parametro("@p_Cod_Sistema");
		Param[10] = _oDALTelmerix.Cria_Parametro("@p_Banco");

		for (int i = 0; i < Param.Length; i++)
		{
			Param[i].IsNullable = true;
		}

		Param[0].Value = 0;
		Param[1].Value = this._RelOcorrenciasBaixa._iLoteInicial;
		Param[2].Value = this._RelOcorrenciasBaixa._iLoteFinal;
		Param[3].Value = this._RelOcorrenciasBaixa._dtInicial;
		Param[4].Value = this._RelOcorrenciasBaixa._dtFinal;
		Param[5].Value = this._RelOcorrenciasBaixa._iContaBancaria;
		Param[6].Value = this._RelOcorrenciasBaixa._bSeparaPorLote;
		Param[7].Value = this._RelOcorrenciasBaixa._bPagosSemMulta;
		Param[8].Value = this._RelOcorrenciasBaixa._bSomenteOcorrencia;
		// Passes _CodigoSistema unchanged, so the one-argument constructor's 0 reaches the
		// procedure as is; unlike ProcessaQuery, there is no BaseUtility fallback here.
		Param[9].Value = this._CodigoSistema;
		Param[10].Value = this._RelOcorrenciasBaixa._iBanco;

		Cmd.Parameters.AddRange(Param);

		try
		{
			// Runs the procedure without reading any result set; only its completion or its error
			// matters here.
			_oDALTelmerix.ExecuteNonQuery(ref Cmd);
		}
		catch (GoException ex)
		{
			throw new GoException(ex.Message);
		}
		catch (GoExceptionOperacional ex)
		{
			// An operational error is not rethrown. Its message goes to the same places cleared
			// above, and Imprimir goes on to build the reports.
			if (string.IsNullOrWhiteSpace(this._StringConexao))
			{
				System.Web.HttpContext.Current.Session["MENSAGEM" + BaseUtility.GetSiglaSistema() + "@BaixaArqRetornoCobranca"] = ex.Message;
				System.Web.HttpContext.Current.Session["MENSAGEM" + BaseUtility.GetSiglaSistema() + "@RelOcorrenciasBaixa"] = ex.Message;
			}
			else
			{
				this._Mensagem_Retorno_SemConteudo = ex.Message;
				this._Mensagem_Retorno_ComConteudo = ex.Message;
			}
			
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
			//Processa query
			this.ProcessaQuery();

			// Nothing is added when the procedure returns no tables or the third result set has no
			// rows, so type 0 can return an empty list.
			if (this._RelOcorrenciasBaixa.Ds.Tables.Count == 0 || this._RelOcorrenciasBaixa.Ds.Tables[2].Rows.Count == 0)
				return;

			// The seven result sets are named by position for the data registered below. If the
			// procedure's output order changed, the data would be registered under the wrong
			// names.
			this._RelOcorrenciasBaixa.Ds.Tables[0].TableName = "LOGOTIPO";
			this._RelOcorrenciasBaixa.Ds.Tables[1].TableName = "CONDOMINIOS";
			this._RelOcorrenciasBaixa.Ds.Tables[2].TableName = "lotes";
			this._RelOcorrenciasBaixa.Ds.Tables[3].TableName = "recibos_lotes";
			this._RelOcorrenciasBaixa.Ds.Tables[4].TableName = "resumo_lotes_02";
			this._RelOcorrenciasBaixa.Ds.Tables[5].TableName = "resumo_lotes_12";
			this._RelOcorrenciasBaixa.Ds.Tables[6].TableName = "TITULOS";

			//Verifica se existe relatório
			if (this._Report != null)
			{
				// A repeated call disposes the earlier report and drops its export wrapper before
				// building a new one.
				this._Report.Dispose();
				this._oSR = null;
			}

			this._Report = new StiReport();
			this._Report.Load(Stimul.RelatorioOcorrenciasBaixa);
			this._oSR = new StimulReportProcess(this._Report);

			// Registers the renamed tables and synchronizes the report dictionary with them before
			// the SeparaLote variable is added.
			this._Report.RegData(this._RelOcorrenciasBaixa.Ds, false);
			this._Report.Dictionary.Synchronize();

			//Comandos adicionais
			this._Report.Dictionary.Variables.Add("SeparaLote", this._RelOcorrenciasBaixa._bSeparaPorLote);

			// The name is day, month and four-digit year followed by the current millisecond
			// padded to three digits, so 7 ms gives 007 and 45 ms gives 045.
			String FileName = $"RelOcorrenciasBaixa_{DateTime.Now:ddMMyyyy}{DateTime.Now.Millisecond:00#}.pdf";
			// Type 2 is the value TipoArquivoSaida returns when this is the only entry.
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

	/// <summary>
	/// Runs ResumoLotesBaixaProcess with the same filters, connection string and unresolved system
	/// code, and adds only the first entry it returns. A null or empty result adds nothing.
	/// </summary>
	protected void ResumoGeral()
	{
		try
		{
			int aCodigoSistema = this._CodigoSistema;

			// Uses the constructor that takes a user name, so _Usuario is passed on and the
			// current membership user is not looked up.
			ResumoLotesBaixa oRelResumoGeral = new ResumoLotesBaixa(this._RelOcorrenciasBaixa._iLoteInicial,
				this._RelOcorrenciasBaixa._iLoteFinal,
				this._RelOcorrenciasBaixa._dtInicial,
				this._RelOcorrenciasBaixa._dtFinal,
				this._RelOcorrenciasBaixa._iContaBancaria, 
				this._RelOcorrenciasBaixa._Usuario,
				this._RelOcorrenciasBaixa._iBanco);

			ResumoLotesBaixaProcess oProcess = new ResumoLotesBaixaProcess(oRelResumoGeral, this._StringConexao, aCodigoSistema);
			ArrayList alRelatorios = oProcess.Imprimir();
			if (alRelatorios != null)
				if (alRelatorios.Count > 0)
					this._oList.Add(alRelatorios[0]);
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
