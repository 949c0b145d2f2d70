/*
 * Turns a MovimentacaoVales request into a Stimulsoft report that callers receive as a StiReport
 * object, as PDF bytes or as a PDF file. Imprimir and GerarPdf both run ImprimirBase. ImprimirBase
 * calls ProcessaQuery, which runs GLBSP_MOVIMENTACAO_VALES_LISTA and stores the resulting DataSet
 * on the request; it then names the tables and binds them to the embedded template. The report
 * stays in _Report between calls, so Relatorio returns bytes only after one of those two methods
 * has built a report. When StringConexao is set, it selects the database and also decides whether
 * Imprimir and the finalizer release state.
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
	/// Classe responsável pelo preenchimento das informações necessárias para impressão do objeto MovimentacaoVales
	/// </summary>
	[Serializable]
	public class MovimentacaoValesProcess : IRelatorioObjProcess, IRelatoriosApp, IDisposable
	{
		#region VARIÁVEIS LOCAIS
		/// <summary>
		/// Current report. It is replaced on each successful ImprimirBase run and set to null when
		/// the detail result set is empty.
		/// </summary>
		Stimulsoft.Report.StiReport		_Report;
		/// <summary>
		/// Export wrapper around _Report. GerarPdf writes through it, while Relatorio builds its
		/// own.
		/// </summary>
		StimulReportProcess				oCR;
		MovimentacaoVales						_MovimentacaoVales;
		int								_IdSolicitacao, _TipoArquivo;
		int                             _CodigoSistema;
		
		string							_ArquivoGerado = String.Empty;
		string	                        _StringConexao = String.Empty;
		
		string							_Mensagem_Retorno_ComConteudo = String.Empty;
        string							_Mensagem_Retorno_SemConteudo = String.Empty;
		#endregion

		#region CONSTRUTOR
		public MovimentacaoValesProcess(object MovimentacaoVales)
		{
			try
			{
				// A null argument is accepted here and fails only later, when ProcessaQuery reads
				// its fields. An object of another type throws a plain Exception carrying the
				// cast's message.
				_MovimentacaoVales = (MovimentacaoVales)MovimentacaoVales;
			}
			catch (Exception ex) { throw new Exception(ex.Message); }
		}

		~MovimentacaoValesProcess()
		{
			// Cleanup runs only when StringConexao was set; with an empty connection string the
			// finalizer does nothing.
			if (!String.IsNullOrWhiteSpace(_StringConexao))
            {
				if (_Report != null)
					_Report.Dispose();
				if (oCR != null)
					oCR = null;

				if (_MovimentacaoVales != null)
					_MovimentacaoVales = null;

				Dispose();
			}
		}

		public void Dispose()
		{
			// Only stops finalization. _Report is not disposed here, and once this has run, the
			// finalizer's cleanup above never runs.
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
			return "MovimentacaoVales.pdf";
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
				// Returns the StiReport itself, or null when the query found no detail rows.
				ImprimirBase();
				if (_Report != null)
					return _Report;
			}
			catch (GoException goex) { throw new GoException(goex.Message); }
			catch (GoExceptionOperacional goexo) { throw new GoExceptionOperacional(goexo.Message); }
			catch (Exception ex) { throw new Exception(ex.Message); }
			finally
			{
				// With no connection string set, the export wrapper is dropped after every call.
				// _Report is kept, so Relatorio still works afterwards.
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
				// A fresh wrapper is made here, so this works even after Imprimir has cleared oCR.
				// Call Imprimir or GerarPdf first, or the result is null.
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

				// An empty second result set stops here and clears any report from an earlier
				// call on this instance, so no stale report is returned.
				if (_MovimentacaoVales.Ds.Tables[1].Rows.Count == 0) //Se não houver lançamentos no detalhe, retorna para não preencher o relatório
				{
					if (_Report != null)
						_Report.Dispose();
					_Report = null;
					oCR = null;
					return;
				}
				// Configura o relatório
				_MovimentacaoVales.Ds.Tables[0].TableName = "LOGO";
				// The query must return at least four result sets. RegData registers the tables
				// under these names for the template.
				_MovimentacaoVales.Ds.Tables[1].TableName = "MOVIMENTACAO";
				_MovimentacaoVales.Ds.Tables[2].TableName = "RESUMO";
				_MovimentacaoVales.Ds.Tables[3].TableName = "CABECALHO";

				// Any report built earlier by this instance is disposed before the new one
				// replaces it.
				if (_Report != null)
				{
					_Report.Dispose();
					oCR = null;
				}

				_Report = new Stimulsoft.Report.StiReport();

				_Report.Load(ObteRa.Properties.Resource_Stimul.MovimentacaoVales);

				// Envia variável
				_Report.Dictionary.Variables.Add("selecao", _MovimentacaoVales._Selecao);

				oCR = new StimulReportProcess(_Report);
				// RegData is followed by Synchronize so the dictionary takes up the registered
				// tables.
				_Report.RegData(_MovimentacaoVales.Ds, false);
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
				objDAL.Cria_Comando("GLBSP_MOVIMENTACAO_VALES_LISTA");

			objComm.CommandType = CommandType.StoredProcedure;

			DbParameter[] colParametros = new DbParameter[3];
						 colParametros[0] = objDAL.Cria_Parametro("@p_Selecao");
						 colParametros[1] = objDAL.Cria_Parametro("@p_Data");
						 colParametros[2] = objDAL.Cria_Parametro("@p_Sistema");

			// Every parameter is marked nullable before its value is set.
			for (int i = 0; i < colParametros.Length; i++)
				colParametros[i].IsNullable = true;

			colParametros[0].Value = _MovimentacaoVales._Selecao;
			colParametros[1].Value = _MovimentacaoVales._Data;
			colParametros[2].Value = _MovimentacaoVales._Sistema;

			objComm.Parameters.AddRange(colParametros);

			try
			{
				objDAL.ExecuteQuery(ref objComm, ref ds, "table");
				// The DataSet is kept on the request object, where ImprimirBase reads it back
				// right after this call.
				_MovimentacaoVales.Ds = ds;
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

				// The name is the prefix plus day, month, two-digit year, hours, minutes and
				// seconds, then milliseconds padded to three digits by "00#" (7 becomes 007). Two
				// calls within the same millisecond get the same name.
				arqPDF = "MovimentacaoVales-" + DateTime.Now.ToString("ddMMyyHHmmss") + DateTime.Now.Millisecond.ToString("00#") + ".pdf";

                ImprimirBase();
				// With no detail rows, nothing is written and ArquivoGerado keeps whatever it held
				// before, which is empty on a fresh instance.
				if (_Report != null)
				{
					// Grava o arquivo
					oCR.ExportaPdf(_MovimentacaoVales.DiretorioGerado + "\\" + arqPDF);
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
