/*
 * Builds the deposit receipt report from a MovimentoDeposito request and hands it out as a
 * StiReport, as PDF bytes or as a PDF file. ImprimirBase drives every output. ProcessaQuery runs
 * GLBSP_MOVIMENTO_DEPOSITO_LISTA with the request's fields and stores the DataSet on the request;
 * the tables are then renamed and bound to the embedded MovimentoDeposito template. _Report is
 * shared between calls, so Relatorio returns data only after Imprimir or GerarPdf has built a
 * report. A set StringConexao selects the database and also decides whether Imprimir drops the
 * export wrapper and whether the finalizer cleans up.
 */
using Stimulsoft.Report;
using System;
using System.Data;
using System.Data.Common;
using System.Web;
using SyvaVia;


namespace ObteRa
{    
	/// <summary>
	/// Classe responsável pelo preenchimento das informações necessárias para impressão do Comprovante de depósito do Validador de caixa
	/// </summary>
	[Serializable]
	public class MovimentoDepositoProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
	{
		#region VARIÁVEIS LOCAIS
		/// <summary>
		/// Report kept between calls. It is null until a build succeeds, and it is reset to null
		/// when the bank-account result set is empty.
		/// </summary>
		Stimulsoft.Report.StiReport						_Report;
		/// <summary>
		/// Wrapper that GerarPdf uses to write the file; Relatorio creates its own.
		/// </summary>
		StimulReportProcess								oCR;

		MovimentoDeposito								_MovimentoDeposito;
		int												_IdSolicitacao, _TipoArquivo;
		int                                             _CodigoSistema;
		string											_ArquivoGerado = String.Empty;
		string	                                        _StringConexao = String.Empty;

		string											_Mensagem_Retorno_ComConteudo = String.Empty;
		string											_Mensagem_Retorno_SemConteudo = String.Empty;
		#endregion

		#region CONSTRUTOR
		public MovimentoDepositoProcess(object MovimentoDeposito)
		{
			try
			{
				// A null request is accepted and fails later, when ProcessaQuery reads its fields.
				// A different type throws a plain Exception with the cast's message.
				_MovimentoDeposito = (MovimentoDeposito)MovimentoDeposito;				
			}
			catch (Exception ex) { throw new Exception(ex.Message); }
		}

		~MovimentoDepositoProcess()
		{
			// Nothing is released unless a connection string was assigned.
			if (!String.IsNullOrWhiteSpace(_StringConexao))
			{
				if (_Report != null)
					_Report.Dispose();
				if (oCR != null)
					oCR = null;

				if (_MovimentoDeposito != null)
					_MovimentoDeposito = null;

				Dispose();
			}
		}

		public void Dispose()
		{
			// Once this is called, the finalizer above never runs, so this class leaves _Report
			// undisposed.
			GC.SuppressFinalize(this);
		}
		#endregion

		#region PROPRIEDADES
		public string ArquivoGerado
		{
			get { return _ArquivoGerado; }
		}

		public int TipoArquivoSaida()
		{
			return 2;
		}

		public string NomeArqSaida()
		{
			return "MovimentoDeposito.pdf";
		}
		#region STRING CONEXÃO
		/// <value>String de Conexão com o Banco de Dados.</value>
		public string StringConexao
		{
			get { return _StringConexao; }
			set { _StringConexao = value; }
		}

		#endregion

		#region CODIGO SISTEMA
		/// <value>Código inteiro do Sistema</value>
		public int CodigoSistema
		{
			get { return _CodigoSistema; }
			set { _CodigoSistema = value; }
		}
		#endregion

		#region TIPO ARQUIVO
		public int TipoArquivo
		{
			get { return _TipoArquivo; }
			set { _TipoArquivo = value; }
		}

		public string Mensagem_Retorno_ComConteudo
		{
			get { return _Mensagem_Retorno_ComConteudo; }
			set { _Mensagem_Retorno_ComConteudo = value; }
		}

		public string Mensagem_Retorno_SemConteudo
		{
			get { return _Mensagem_Retorno_SemConteudo; }
			set { _Mensagem_Retorno_SemConteudo = value; }
		}
		#endregion
		#endregion

		#region IMPRIMIR
		public object Imprimir()
		{
			try
			{
				// Returns the StiReport, or null when no bank-account rows came back.
				ImprimirBase();
				if (_Report != null)
					return _Report;
			}
			catch (GoException goex) { throw new GoException(goex.Message); }
			catch (GoExceptionOperacional goexo) { throw new GoExceptionOperacional(goexo.Message); }
			catch (Exception ex) { throw new Exception(ex.Message); }
			finally
			{
				// oCR is dropped after each call only when no connection string is set. _Report is
				// kept for Relatorio either way.
				if (String.IsNullOrWhiteSpace(_StringConexao))
					// Objetos que devem ser destruídos
					oCR = null;
			}
			return null;
		}
		#endregion

		#region RELATORIO
		public byte[] Relatorio()
		{
			if (_Report != null)
			{
				// Relatorio builds a new wrapper each time, so it does not depend on oCR surviving
				// Imprimir.
				oCR = new StimulReportProcess(_Report);
				return oCR.ExportaPdf();
			}
			return null;
		}
		#endregion

		#region IMPRIMIR BASE
		private void ImprimirBase()
		{
			try
			{
				// Popula Dataset
				ProcessaQuery();

				// Checks the bank-account set, not the deposits. If it is empty, the method
				// returns and clears any earlier _Report, so no stale report is returned.
				if (_MovimentoDeposito.Ds.Tables[1].Rows.Count == 0) //Se não houver lançamentos no detalhe, retorna para não preencher o relatório
				{
					if (_Report != null)
						_Report.Dispose();
					_Report = null;
					oCR = null;
					return;
				}
				// Configura o relatório
				_MovimentoDeposito.Ds.Tables[0].TableName = "LOGO";
				// The procedure must return at least three result sets, and RegData registers them
				// under these names.
				_MovimentoDeposito.Ds.Tables[1].TableName = "CONTA_BANCARIA";
				_MovimentoDeposito.Ds.Tables[2].TableName = "DEPOSITO";

				// The previous report is disposed before a new one is loaded from the embedded
				// resource.
				if (_Report != null)
				{
					_Report.Dispose();
					oCR = null;
				}

				_Report = new Stimulsoft.Report.StiReport();

				_Report.Load(ObteRa.Properties.Resource_Stimul.MovimentoDeposito);

				oCR = new StimulReportProcess(_Report);
				// Unlike the MovimentacaoVales report, no variable is added here. Only the DataSet
				// is registered, and Synchronize then updates the dictionary from it.
				_Report.RegData(_MovimentoDeposito.Ds, false);
				_Report.Dictionary.Synchronize();
			}
			catch (GoException goex) { throw new GoException(goex.Message); }
			catch (GoExceptionOperacional goexo) { throw new GoExceptionOperacional(goexo.Message); }
			catch (Exception ex) { throw new Exception(ex.Message); }
		}
		#endregion

		#region FUNÇÃO PROCESSA QUERY
		private void ProcessaQuery()
		{
			DataSet ds = new DataSet();

			DALTelmerix.csDALTelmerix objDAL =
				new DALTelmerix.csDALTelmerix
					((_StringConexao == String.Empty) ? BaseUtility.Retorna_StringConexao() : _StringConexao,
						"System.Data.SqlClient",
						false);

			DbCommand objComm =
				objDAL.Cria_Comando("GLBSP_MOVIMENTO_DEPOSITO_LISTA");

			objComm.CommandType = CommandType.StoredProcedure;

			DbParameter[] colParametros = new DbParameter[6];
						 colParametros[0] = objDAL.Cria_Parametro("@p_Nro_Deposito");
						 colParametros[1] = objDAL.Cria_Parametro("@p_Data");
						 colParametros[2] = objDAL.Cria_Parametro("@p_IncluirNovos");
						 colParametros[3] = objDAL.Cria_Parametro("@p_Banco");
						 colParametros[4] = objDAL.Cria_Parametro("@p_ContaBancaria");
						 colParametros[5] = objDAL.Cria_Parametro("@p_Sistema");

			for (int i = 0; i < colParametros.Length; i++)
				colParametros[i].IsNullable = true;

			// Each request field maps to one parameter in order. _Opcoes feeds @p_IncluirNovos,
			// and _Selecao is not sent.
			colParametros[0].Value = _MovimentoDeposito._Numero;
			colParametros[1].Value = _MovimentoDeposito._Data;
			colParametros[2].Value = _MovimentoDeposito._Opcoes;
			colParametros[3].Value = _MovimentoDeposito._Banco;
			colParametros[4].Value = _MovimentoDeposito._ContaBancaria;
			colParametros[5].Value = _MovimentoDeposito._Sistema;

			objComm.Parameters.AddRange(colParametros);

			try
			{
				objDAL.ExecuteQuery(ref objComm, ref ds, "table");
				// The DataSet is stored on the request, and ImprimirBase reads it right after this
				// call.
				_MovimentoDeposito.Ds = ds;
			}
			catch (GoException goex) { throw new GoException(goex.Message); ; }
			catch (GoExceptionOperacional goexo) { throw new GoExceptionOperacional(goexo.Message); ; }
			catch (Exception ex) { throw new Exception(ex.Message); ; }
			finally
			{
				objComm = null;
				objDAL = null;
				ds = null;
			}
		}
		#endregion


		#region Gerar Pdf
		public void GerarPdf()
		{
			try
			{
				string arqPDF = string.Empty;

				// The name ends in a timestamp: day, month, two-digit year, hour, minute and
				// second, then milliseconds padded to three digits (45 becomes 045).
				arqPDF = "MovimentacaoVales-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                ImprimirBase();
				// When the bank-account set is empty, no file is written and ArquivoGerado keeps
				// its previous value, which is empty on a fresh instance.
				if (_Report != null)
				{
					// Grava o arquivo
					oCR.ExportaPdf(_MovimentoDeposito.DiretorioGerado + "\\" + arqPDF);
					_ArquivoGerado = arqPDF;
				}
			}
			catch (GoException goex) { throw new GoException(goex.Message); }
			catch (GoExceptionOperacional goexo) { throw new GoExceptionOperacional(goexo.Message); }
			catch (Exception ex) { throw new Exception(ex.Message); }
		}
		#endregion


		#region IRelatorioObjProcess Members


		public int Codigo_Empresa
		{
			get { throw new Exception("The method or operation is not implemented."); }
		}

		public int IdSolicitacao
		{
			get
			{
				return _IdSolicitacao;
			}
			set
			{
				_IdSolicitacao = value;
			}
		}

        public int LinhasAfetadas
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }

		#endregion
	}
}
