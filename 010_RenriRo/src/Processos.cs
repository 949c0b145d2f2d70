/*
 * Runs the database side of processing records: it lists events, checks whether any process is
 * running, reads monitoring data and writes totals. It also runs processing stages through stored
 * procedures. Each public method builds a new csDALTelmerix with the SqlClient provider, sets its
 * parameters and runs one query or procedure. ProcessaEtapas is the shared path for the stage
 * methods (Operacao, Autorizacao, Apuracao, Atualizacao, FecharCompetencia,
 * FinalizaProcessamento). GerarEventosMovimentacao reads pending movements, groups them and feeds
 * each group to Operacao. The instance fields _CodSistema and _StringConexao choose the system
 * code and connection that these calls share.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace RenriRo
{
	/// <summary>
	///  Funções de consultas da tabela <strong>ProcessosEntidades</strong>
	/// </summary>  
	public class Processos
	{
		public int _CodSistema;
		/// <summary>
		/// Connection string that takes priority in ProcessaEtapas and GerarEventosMovimentacao
		/// when non-empty. GerarEventosMovimentacao fills it when empty. Later stage calls on the
		/// same instance then derive their connection from it instead of from Global.StringConexao.
		/// </summary>
		public string _StringConexao = null;

		/// <summary>
		/// Joined into the IN list of EventosLista, so only these codes can be returned. The list
		/// is static, so a change here alters that query for every instance.
		/// </summary>
		public static List<int> EventosImplementados = new List<int>() { 1000, 1070, 2010, 2098, 2099, 4010, 4020, 4040, 4099 };
		/// <summary>
		/// Separate groupings of event codes. EventosLista reads only EventosImplementados, so
		/// editing these two lists does not change its query.
		/// </summary>
		public static List<int> EventosDepProcJudAdm = new List<int>() { 2010 };
		public static List<int> EventosCargaTabelas = new List<int>() { 1000, 1070 };

		/**
		 * Construtor da classe
		 */
		public Processos()
		{
			try
			{
				// Takes the system code from the global configuration; _StringConexao stays null,
				// so connections fall back to Global.StringConexao or the BaseUtility default.
				_CodSistema = BaseUtility.GetCodigoSistema();
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Construtor da classe
		/// </summary>
		public Processos(int Sistema)
		{
			try
			{
				_CodSistema = Sistema;
			}
			catch (Exception ex)
			{
				throw new Exception("[Processos.Construtor] " + Global.errorMsg(ex));
			}
		}

		/// <summary>
		/// Construtor da classe
		/// </summary>
		/// <param name="StringConexao">Informar a string de conexão do Banco que o passo está informando os dados.</param>        
		public Processos(int Sistema, string StringConexao)
		{
			try
			{
				_CodSistema = Sistema;
				// Stored as given. ProcessaEtapas passes it through Recupera_StringConexao_eSocial
				// before use, while GerarEventosMovimentacao hands it to the DAL unchanged.
				_StringConexao = StringConexao;
			}
			catch (Exception ex)
			{
				throw new Exception("[Processos.Construtor] " + Global.errorMsg(ex));
			}
		}

		/// <summary>
		/// Eventos implementados no Sistema Cond. Reinf
		/// </summary>
		/// <param name="Grupo">Informar: 0:Todos, 1000 = Tabelas, 2000 = Fechamento, 4000 = eventos da retenção (Passivo</param>
		/// <returns>Evento, Descrição</returns>
		public DataTable EventosLista(int Grupo)
		{
			// The codes are ints, so the joined text holds only digits and separators, for example
			// "1000, 1070, 2010, ...", placed straight into the IN clause.
			string sEventos = string.Join(", ", EventosImplementados);
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);
			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando(
				" Select 0 as evento, 'Todos' as descricao " +
				" Union All " +
				" Select evento, descricao from CndReinf_Eventos where ( @p_GRUPO = 0 or @p_GRUPO = grupo ) and sistema = @p_SISTEMA and evento in ( " + sEventos + " ) "
			);
			oCmd.CommandType = CommandType.Text;
			System.Data.Common.DbParameter[] oParam = {
				cDAL.Cria_Parametro("@p_GRUPO"), cDAL.Cria_Parametro("@p_SISTEMA")
			};
			foreach (System.Data.Common.DbParameter param in oParam)
				param.IsNullable = true;

			oParam[0].Value = Grupo;
			// The system filter comes from BaseUtility.GetCodigoSistema(), so an instance built
			// with a different Sistema value still lists the events of the globally configured
			// system.
			oParam[1].Value = BaseUtility.GetCodigoSistema();
			oCmd.Parameters.AddRange(oParam);

			DataTable oDt = new DataTable();
			try
			{
				// ExecuteQuery fills oDt through the ref argument. The finally below only clears
				// the local references; the caller keeps the returned table.
				cDAL.ExecuteQuery(ref oCmd, ref oDt);
				return oDt;
			}
			catch (GoException ex)
			{
				throw new GoException(ex.Message);
			}
			catch (GoExceptionOperacional ex)
			{
				throw new GoExceptionOperacional(ex.Message);
			}
			catch (System.Exception ex)
			{
				throw new System.Exception(ex.Message);
			}
			finally
			{
				oCmd = null;
				cDAL = null;
				oDt = null;
			}
		}

		/// <summary>
		/// Returns true when at least one row of CndReinf_Processos has processando = 1; a null
		/// flag counts as 0 through ISNULL. NOLOCK lets the count read rows without waiting on
		/// locks held by running stages.
		/// </summary>
		public bool EmProcessamento()
		{
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);
			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando("Select Count(1) From CndReinf_Processos (NOLOCK) WHERE ISNULL(processando,0) = 1");
			oCmd.CommandType = CommandType.Text;

			string sRetorno = string.Empty;
			// The count arrives as text. TryParse leaves nRetorno at 0 for empty or non-numeric
			// text, so such a result reads as "not processing".
			cDAL.ExecuteQuery(ref oCmd, ref sRetorno);

			int nRetorno;
			int.TryParse(sRetorno, out nRetorno);
			if (nRetorno > 0)
				return true;
			else
				return false;
		}

		/// <summary>
		/// Retorna lista de dependências por processo
		/// </summary>
		/// <param name="Id">ID do Processo</param>
		/// <param name="Info">Exibir registros de apuração pendentes de sincronização</param>
		/// <param name="Usuario">Usuario do GoAcesso</param>
		public DataTable DependenciasLista(int Id, bool Info, string Usuario)
		{
			try
			{
				// Pure delegation; the catches below rewrap the exceptions that Dependencias has
				// already rewrapped in the same way.
				return Dependencias(Id, Info, Usuario);
			}
			catch (GoException ex)
			{
				throw new GoException(ex.Message);
			}
			catch (GoExceptionOperacional ex)
			{
				throw new GoExceptionOperacional(ex.Message);
			}
			catch (System.Exception ex)
			{
				throw new System.Exception(ex.Message);
			}
		}

		/// <summary>
		/// Retorna lista de dependências por processo
		/// </summary>
		/// <param name="Id">ID do Processo</param>
		/// <param name="Info">Exibir registros de apuração pendentes de sincronização</param>
		/// <param name="Usuario">Usuario do GoAcesso</param>
		public DataTable Dependencias(int Id, bool Info, string Usuario)
		{
			// Reads the dependency list of one process from RESP_DEPENDENCIAS_LISTA. It always
			// uses the default eSocial connection, whatever Global.StringConexao or _StringConexao
			// hold.
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(BaseUtility.Retorna_StringConexao_eSocial(), "System.Data.SqlClient", false);
			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando("RESP_DEPENDENCIAS_LISTA");
			oCmd.CommandType = CommandType.StoredProcedure;
			System.Data.Common.DbParameter[] oParam = {
				cDAL.Cria_Parametro("@p_ID_PROCESSO"), cDAL.Cria_Parametro("@p_INFO"), cDAL.Cria_Parametro("@p_USUARIO"), cDAL.Cria_Parametro("@p_SISTEMA")
			};
			foreach (System.Data.Common.DbParameter param in oParam)
				param.IsNullable = true;

			oParam[0].Value = Id;
			oParam[1].Value = Info;
			// A blank or whitespace-only user is sent as null rather than as an empty string.
			oParam[2].Value = (!string.IsNullOrWhiteSpace(Usuario ) ? Usuario : null);
			oParam[3].Value = BaseUtility.GetCodigoSistema();
			oCmd.Parameters.AddRange(oParam);

			DataTable oDt = new DataTable();
			try
			{
				cDAL.ExecuteQuery(ref oCmd, ref oDt);
				return oDt;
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
			finally
			{
				oCmd = null;
				cDAL = null;
				oDt = null;
			}
		}

		/// <summary>
		/// Consulta totalizador de contadores por status (Pendentes, Enviados, Com Falha, Cancelados)
		/// </summary>
		/// <param name="objAcompanhamento">Filtros da consulta</param>
		public DataTable AcompanhamentoFiltro(AcompanhamentoEntidade objAcompanhamento)
		{
			try
			{
				// 'F' selects the filter summary. Only the first result set is returned, so any
				// extra tables from the procedure are dropped.
				return AcompanhamentoLista('F', objAcompanhamento).Tables[0];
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
		/// Consulta ocorrências do processo
		/// </summary>
		/// <param name="Id_Processo">ID do Processo</param>
		public DataTable AcompanhamentoOcorrencias(decimal Id_Processo)
		{
			try
			{
				// Only Id_Processo is filled. Every other filter keeps the default of
				// AcompanhamentoEntidade when it is mapped onto the parameters in
				// AcompanhamentoLista.
				AcompanhamentoEntidade objAcompanhamento = new AcompanhamentoEntidade
				{
					Id_Processo = Id_Processo
				};
				// 'D' asks RESP_ACOMPANHAMENTO for the detail view of this one process, and the
				// first table is returned.
				return AcompanhamentoLista('D', objAcompanhamento).Tables[0];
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
		/// Consulta periódicos do processo agrupados por evento, cnpj prestador e código sistema
		/// </summary>
		/// <param name="Id_Processo">ID do Processo</param>
		public DataTable AcompanhamentoPeriodicosAgrup(decimal Id_Processo)
		{
			// Connection rule shared with the other monitoring queries. When Global.StringConexao
			// is blank the default eSocial string is used; otherwise the string is derived from
			// Global.StringConexao. _StringConexao is not consulted here.
			string sStrTmpConexao = (string.IsNullOrWhiteSpace(Global.StringConexao) ? BaseUtility.Retorna_StringConexao_eSocial() : BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao));
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(sStrTmpConexao, "System.Data.SqlClient", false);
			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando("RESP_ACOMPANHAMENTO_GRUPO");
			oCmd.CommandType = CommandType.StoredProcedure;
			System.Data.Common.DbParameter[] oParam = {
				cDAL.Cria_Parametro("@p_ID_PROCESSO"), cDAL.Cria_Parametro("@p_SISTEMA")
			};
			foreach (System.Data.Common.DbParameter param in oParam)
				param.IsNullable = true;

			oParam[0].Value = Id_Processo;
			// This query uses the instance field rather than the global system code, so a
			// Processos(int) instance queries its own system.
			oParam[1].Value = _CodSistema;
			oCmd.Parameters.AddRange(oParam);

			DataTable oDt = new DataTable();
			try
			{
				cDAL.ExecuteQuery(ref oCmd, ref oDt);
				return oDt;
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
			finally
			{
				oCmd = null;
				cDAL = null;
				if (oDt != null) oDt.Dispose();
			}
		}

		/// <summary>
		/// Consulta operações do processo (envios e retornos)
		/// </summary>
		/// <param name="Id_Processo">ID do Processo</param>
		public DataSet AcompanhamentoOperacoes(decimal Id_Processo)
		{
			try
			{
				AcompanhamentoEntidade objAcompanhamento = new AcompanhamentoEntidade
				{
					Id_Processo = Id_Processo
				};
				// 'C' returns the whole DataSet, so callers get every result set the procedure
				// produces (sends and returns) as separate tables.
				return AcompanhamentoLista('C', objAcompanhamento);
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

		/// <param name="Tipo">Informar: F=Filtro, A=Aplicação, D=Detalhe, O=Ocorrência, C=Consulta</param>
		/// <param name="objAcompanhamento">Objeto Acompanhamento com dados do filtro</param>
		private DataSet AcompanhamentoLista(char Tipo, AcompanhamentoEntidade objAcompanhamento)
		{
			// Single entry point for RESP_ACOMPANHAMENTO. Tipo picks the view, and every filter
			// property of objAcompanhamento is sent as a parameter, set or not.
			string sStrTmpConexao = (string.IsNullOrWhiteSpace(Global.StringConexao) ? BaseUtility.Retorna_StringConexao_eSocial() : BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao));
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(sStrTmpConexao, "System.Data.SqlClient", false);
			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando("RESP_ACOMPANHAMENTO");
			oCmd.CommandType = CommandType.StoredProcedure;
			// The 28 parameters are filled by array index below (0 to 27). Inserting a name in the
			// middle would shift every later value onto the wrong parameter, so new ones are
			// appended here and assigned at the matching index.
			System.Data.Common.DbParameter[] oParam = {
				cDAL.Cria_Parametro("@p_TIPO"), cDAL.Cria_Parametro("@p_ID_PROCESSO"), cDAL.Cria_Parametro("@p_ID_PROCESSO_INICIAL"), cDAL.Cria_Parametro("@p_ID_PROCESSO_FINAL"), cDAL.Cria_Parametro("@p_IDS_PROCESSOS"), cDAL.Cria_Parametro("@p_PENDENTES_AUTORIZACAO"), cDAL.Cria_Parametro("@p_AGUARDANDO_ENVIO"), cDAL.Cria_Parametro("@p_CANCELADOS"), cDAL.Cria_Parametro("@p_FALHAS"), 
				cDAL.Cria_Parametro("@p_SINCRONIZADOS"), cDAL.Cria_Parametro("@p_RECUSADOS"), cDAL.Cria_Parametro("@P_EXPIRADOS"), cDAL.Cria_Parametro("@p_DATA_INICIAL"), cDAL.Cria_Parametro("@p_DATA_FINAL"), cDAL.Cria_Parametro("@p_AMBIENTE"), cDAL.Cria_Parametro("@p_OPERACAO"), cDAL.Cria_Parametro("@p_GRUPO"), cDAL.Cria_Parametro("@p_EVENTO"), 
				cDAL.Cria_Parametro("@p_CONDO_INICIAL"), cDAL.Cria_Parametro("@P_CONDO_FINAL"), cDAL.Cria_Parametro("@p_CONDOS_BAIXADOS"), cDAL.Cria_Parametro("@P_FUNCAO"), cDAL.Cria_Parametro("@P_USUARIOS"), cDAL.Cria_Parametro("@P_USUARIO_LOGADO"), cDAL.Cria_Parametro("@p_SISTEMA"), cDAL.Cria_Parametro("@p_MES"), cDAL.Cria_Parametro("@p_ANO"), 
				cDAL.Cria_Parametro("@p_IGN_REINCIDENCIAS")
			};
			foreach (System.Data.Common.DbParameter param in oParam)
				param.IsNullable = true;

			// The char is sent as its one-letter code; the procedure branches on it.
			oParam[0].Value = Tipo;
			oParam[1].Value = objAcompanhamento.Id_Processo;
			oParam[2].Value = objAcompanhamento.Id_Processo_Inicial;
			oParam[3].Value = objAcompanhamento.Id_Processo_Final;
			oParam[4].Value = objAcompanhamento.Ids_Processos;
			oParam[5].Value = objAcompanhamento.PendentesAutorizacao;
			oParam[6].Value = objAcompanhamento.AguardandoEnvio;
			oParam[7].Value = objAcompanhamento.Cancelados;
			oParam[8].Value = objAcompanhamento.Falhas;
			oParam[9].Value = objAcompanhamento.Sincronizados;
			oParam[10].Value = objAcompanhamento.Recusados;
			oParam[11].Value = objAcompanhamento.Expirados;
			oParam[12].Value = objAcompanhamento.Dt_Inicial;
			oParam[13].Value = objAcompanhamento.Dt_Final;
			// A missing Ambiente is sent as 0, and a set one as its integer value. For example,
			// null gives 0.
			oParam[14].Value = (objAcompanhamento.Ambiente.HasValue ? (int) objAcompanhamento.Ambiente.Value : 0);
			oParam[15].Value = objAcompanhamento.Operacao;
			oParam[16].Value = objAcompanhamento.Grupo;
			oParam[17].Value = objAcompanhamento.Evento;
			// Property and parameter names differ here (Empresa_Inicial goes to @p_CONDO_INICIAL).
			// Only the index ties them together.
			oParam[18].Value = objAcompanhamento.Empresa_Inicial;
			oParam[19].Value = objAcompanhamento.Empresa_Final;
			oParam[20].Value = objAcompanhamento.Empresas_Baixadas;
			oParam[21].Value = objAcompanhamento.Funcao;
			oParam[22].Value = objAcompanhamento.Usuarios;
			// A blank logged-in user is sent as null so it is not matched as an empty name.
			oParam[23].Value = (!string.IsNullOrWhiteSpace(objAcompanhamento.Usuario_Logado) ? objAcompanhamento.Usuario_Logado : null);
			oParam[24].Value = _CodSistema;
			oParam[25].Value = objAcompanhamento.Mes;
			oParam[26].Value = objAcompanhamento.Ano;
			oParam[27].Value = objAcompanhamento.IgnReincidencias;
			oCmd.Parameters.AddRange(oParam);

			DataSet oDs = new DataSet();
			try
			{
				// The "table" argument names the tables the DAL creates in oDs. Callers read them
				// by position (Tables[0]).
				cDAL.ExecuteQuery(ref oCmd, ref oDs, "table");
				return oDs;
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
			finally
			{
				oCmd = null;
				cDAL = null;
				oDs = null;
			}
		}

		/// <summary>
		/// Condomínios para as consultas de acompanhamento
		/// </summary>
		/// <param name="objAcompanhamento">Objeto Acompanhamento com dados do filtro</param>
		public DataTable AcompanhamentoCondominios(AcompanhamentoEntidade objAcompanhamento)
		{
			// Same connection choice as the other monitoring queries: Global.StringConexao when
			// set, otherwise the default eSocial string.
			string sStrTmpConexao = (string.IsNullOrWhiteSpace(Global.StringConexao) ? BaseUtility.Retorna_StringConexao_eSocial() : BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao));
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(sStrTmpConexao, "System.Data.SqlClient", false);
			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando("RESP_ACOMPANHAMENTO_CONDOMINIOS");
			oCmd.CommandType = CommandType.StoredProcedure;
			// There are 16 positional parameters, filled in order below. Status flags from index 7
			// onward come straight from the boolean-like properties of the filter object.
			System.Data.Common.DbParameter[] oParam = {
				cDAL.Cria_Parametro("@p_CONDO_INI"), cDAL.Cria_Parametro("@p_CONDO_FIN"), cDAL.Cria_Parametro("@p_MES"), cDAL.Cria_Parametro("@p_ANO"), cDAL.Cria_Parametro("@p_GERENTE"), cDAL.Cria_Parametro("@p_SISTEMA"), cDAL.Cria_Parametro("@p_USUARIO_LOGADO"), cDAL.Cria_Parametro("@p_MOVIMENTO_PENDENTE"), 
				cDAL.Cria_Parametro("@p_EM_PROCESSAMENTO"), cDAL.Cria_Parametro("@p_FECHADO"), cDAL.Cria_Parametro("@p_REABERTO"), cDAL.Cria_Parametro("@p_OCORRENCIAS"), cDAL.Cria_Parametro("@p_NAO_SINCRONIZADO"), cDAL.Cria_Parametro("@p_DIVERGENCIA_VALOR"), cDAL.Cria_Parametro("@p_PREVIDENCIARIA"), cDAL.Cria_Parametro("@p_RENDA_PROVENTOS")
			};
			foreach (System.Data.Common.DbParameter param in oParam)
				param.IsNullable = true;

			oParam[0].Value = objAcompanhamento.Empresa_Inicial;
			oParam[1].Value = objAcompanhamento.Empresa_Final;
			oParam[2].Value = objAcompanhamento.Mes;
			oParam[3].Value = objAcompanhamento.Ano;
			oParam[4].Value = objAcompanhamento.Gerente;
			oParam[5].Value = _CodSistema;
			oParam[6].Value = (!string.IsNullOrWhiteSpace(objAcompanhamento.Usuario_Logado) ? objAcompanhamento.Usuario_Logado : null);
			oParam[7].Value = objAcompanhamento.MovimentoPendente;
			oParam[8].Value = objAcompanhamento.EmProcessamento;
			oParam[9].Value = objAcompanhamento.Fechado;
			oParam[10].Value = objAcompanhamento.Reaberto;
			oParam[11].Value = objAcompanhamento.Ocorrencias;
			oParam[12].Value = objAcompanhamento.NaoSincronizados;
			oParam[13].Value = objAcompanhamento.DivergenciaValor;
			oParam[14].Value = objAcompanhamento.RetencaoPrevidenciaria;
			oParam[15].Value = objAcompanhamento.RendaProventos;
			oCmd.Parameters.AddRange(oParam);

			DataTable oDt = new DataTable();
			try
			{
				cDAL.ExecuteQuery(ref oCmd, ref oDt);
				return oDt;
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
			finally
			{
				oCmd = null;
				cDAL = null;
				if (oDt != null) oDt.Dispose();
			}
		}

		/// <summary>
		/// Runs the Operacao stage (RESP_PROCESSOS_OPERACAO) for all entities in one call. The
		/// returned DataSet is discarded.
		/// </summary>
		public void Operacao(List<ProcessosEntidade> processosEntidades)
		{
			try
			{
				ProcessaEtapas(Etapas.Operacao, processosEntidades);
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
		/// Runs the Autorizacao stage and returns the "dependencias" column of the first row of the
		/// first result table. It returns an empty string when there is no table or no row.
		/// </summary>
		public string Autorizacao(List<ProcessosEntidade> processosEntidades)
		{
			string sRetorno = string.Empty;
			try
			{
				DataSet oDs = ProcessaEtapas(Etapas.Autorizacao, processosEntidades);
				if ((oDs.Tables.Count > 0) && (oDs.Tables[0].Rows.Count > 0))
				{
					// ToString on a DBNull cell gives an empty string, so a null dependencias
					// value also returns "".
					sRetorno = oDs.Tables[0].Rows[0]["dependencias"].ToString();
				}
				return sRetorno;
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
		/// Apuração dos períodos
		/// </summary>
		/// <param name="processo">ProcessosEntidade</param>
		public DataSet Apuracao(ProcessosEntidade processo) {
			try
			{
				// ProcessaEtapas takes a list, so the single entity is wrapped in a one-item list.
				// Any failure becomes a plain Exception with a prefix, so callers cannot catch
				// GoException types from this method.
				List<ProcessosEntidade> processosList = new List<ProcessosEntidade>();
				processosList.Add(processo);
				return ProcessaEtapas(Etapas.Apuracao, processosList);
			}
			catch (System.Exception ex)
			{
				throw new Exception("[Processos.Apuracao] " + Global.errorMsg(ex));
			}
		}

		/// <summary>
		/// Single-entity Atualizacao that returns the stage's DataSet. The list overload below
		/// discards it.
		/// </summary>
		public DataSet Atualizacao(ProcessosEntidade processo)
		{
			try
			{
				List<ProcessosEntidade> processosList = new List<ProcessosEntidade>();
				processosList.Add(processo);
			    return ProcessaEtapas(Etapas.Atualizacao, processosList);
			}
			catch (System.Exception ex)
			{
			    throw new Exception("[Processos.Atualizacao.DataSet] " + Global.errorMsg(ex));
			}
		}

		public void Atualizacao(List<ProcessosEntidade> processosEntidades)
		{
			try
			{
				ProcessaEtapas(Etapas.Atualizacao, processosEntidades);
			}
			catch (System.Exception ex)
			{
			    throw new Exception("[Processos.Atualizacao.Void] " + Global.errorMsg(ex));
			}
		}

		public void GravaTotalizadores(decimal id_processo, DataTable oDtTotalizadores) {
			System.Text.StringBuilder sQuery = new System.Text.StringBuilder();
			List<object> oValores = new List<object>();
			foreach (DataRow dr in oDtTotalizadores.Rows) {
				// The builder is empty only before the first row, so a comma goes before every row
				// but the first.
				if ((!string.IsNullOrWhiteSpace(sQuery.ToString())))
					sQuery.Append(",");
				// Every cell is sent as text, and DBNull cells become "". In the amounts a comma
				// is turned into a dot, so "1234,56" is sent as "1234.56".
				sQuery.AppendFormat("( {0}, {1}, {2}, {3}, {4}, {5} )", id_processo, Parametro(oValores, dr["cnpjPrestador"].ToString()), Parametro(oValores, dr["vlrTotalBaseRet"].ToString().Replace(",", ".")), Parametro(oValores, dr["CRTom"].ToString()), Parametro(oValores, dr["vlrCRTom"].ToString().Replace(",", ".")), Parametro(oValores, dr["VlrCRTomSusp"].ToString().Replace(",", ".")));
			}
			try
			{
				// The delete and the insert go in one command text, so the totals of this process
				// are replaced rather than appended; with an empty table only the delete runs.
				GravaTotalizadores_Processa("Delete cndreinf_totalizadores Where id_processo = " + id_processo + (sQuery.Length > 0 ? " Insert Into cndreinf_totalizadores ( id_processo, cnpjPrestador, valor_total_base, cr_tomador, valor_retido, valor_suspenso ) Values " + sQuery : ""), oValores);
			}
			catch (System.Exception ex)
			{
				throw new System.Exception("[Processos.GravaTotalizadores] " + Global.errorMsg(ex));
			}
		}

		/// <summary>
		/// Grava totalizador da tabela cndreinf_totalizadores, com os dados das dependências do processo
		/// </summary>
		/// <param name="id_processo">ID Processo</param>
		public void GravaTotalizadores(decimal id_processo)
		{
			string sQuery = string.Empty;

			// Rebuilds the totals from the dependency processes. It sums base, retained and
			// suspended values per cnpjPrestador over all processes linked to this one in
			// Cndreinf_Processos_Dependencias, with cr_tomador left null. For example, two
			// dependencies with the same cnpj and bases 100 and 50 give one row with base 150.
			sQuery = " Delete cndreinf_totalizadores Where id_processo = " + id_processo + " Insert Into cndreinf_totalizadores (id_processo, cnpjPrestador, valor_total_base, cr_tomador, valor_retido, valor_suspenso) Select " + id_processo + ", p.cnpjPrestador, Sum(p.valor_total_base), null, Sum(p.valor_retido), Sum(p.valor_suspenso) From cndreinf_processos as p Inner Join Cndreinf_Processos_Dependencias as d on d.dependencia = p.id Where d.processo = " + id_processo + " Group By p.cnpjPrestador";

			try
			{
				// The query has no placeholders, so it goes through the overload that passes an
				// empty value list.
				GravaTotalizadores_Processa(sQuery);
			}
			catch (System.Exception ex)
			{
				throw new System.Exception("[Processos.GravaTotalizadores] " + Global.errorMsg(ex));
			}
		}

		/// <summary>
		/// Clears four apuração tables for the process, then inserts the rows of each non-empty
		/// table of oDs, all in one command text. oDs must hold tables named ApurMen, ApurDia,
		/// TotApurMen and TotApurDia. A missing name returns null from the collection indexer, and
		/// reading .Rows on it throws.
		/// </summary>
		public void GravaTotalizadores(decimal id_processo, DataSet oDs)
		{
		    System.Text.StringBuilder sQuery = new System.Text.StringBuilder();
		    List<object> oValores = new List<object>();
		    try {

		        //Region - apuração mensal
		        //------------------------
		        sQuery.Append(" Delete cndreinf_tlz_apur_men Where id_processo = " + id_processo.ToString());
		        // All four deletes always run, so a table of oDs with no rows leaves its target
		        // table empty for this process.
		        sQuery.Append(" Delete cndreinf_tlz_apur_dia Where id_processo = " + id_processo.ToString());
		        sQuery.Append(" Delete cndreinf_tlz_total_apur_men Where id_processo = " + id_processo.ToString());
		        sQuery.Append(" Delete cndreinf_tlz_total_apur_dia Where id_processo = " + id_processo.ToString());

		        // The INSERT header is added only when rows exist, because a VALUES keyword with
		        // no tuples would make the batch invalid.
		        if (oDs.Tables["ApurMen"].Rows.Count > 0)
		        {
		            sQuery.Append(" Insert Into cndreinf_tlz_apur_men (id_processo, crMen, vlrCRMenInf, vlrCRMenDCTF, natRend) Values");
		            // Each block has its own first flag, so the comma rule restarts for every
		            // INSERT.
		            bool first = true;
		            foreach (DataRow dr in oDs.Tables["ApurMen"].Rows)
		            {
		                if (first == false)
		                    sQuery.Append(",");
		        
		                // Codes such as crMen and natRend are passed as raw cell objects, so
		                // DBNull stays DBNull. Amounts are turned into text with a dot decimal
		                // separator.
		                sQuery.AppendFormat(" ( {0}, {1}, {2}, {3}, {4} )", id_processo, Parametro(oValores, dr["crMen"]), Parametro(oValores, dr["vlrCRMenInf"].ToString().Replace(",", ".")), Parametro(oValores, dr["vlrCRMenDCTF"].ToString().Replace(",", ".")), Parametro(oValores, dr["natRend"]));
		                first = false;
		            }
		        }

		        //Region - apuração diária
		        //------------------------
		        if (oDs.Tables["ApurDia"].Rows.Count > 0)
		        {
		            sQuery.Append(" Insert Into cndreinf_tlz_apur_dia (id_processo, perApurDia, crDia, vlrCRDiaInf, vlrCRDiaDCTF, natRend) Values");
		            bool first = true;
		            foreach (DataRow dr in oDs.Tables["ApurDia"].Rows)
		            {
		                if (first == false)
		                    sQuery.Append(",");

		                // perApurDia is passed as the raw cell value as well; only the two amount
		                // columns are converted to text.
		                sQuery.AppendFormat(" ( {0}, {1}, {2}, {3}, {4}, {5} )", id_processo, Parametro(oValores, dr["perApurDia"]), Parametro(oValores, dr["crDia"]), Parametro(oValores, dr["vlrCRDiaInf"].ToString().Replace(",", ".")), Parametro(oValores, dr["vlrCRDiaDCTF"].ToString().Replace(",", ".")), Parametro(oValores, dr["natRend"]));
		                first = false;
		            }
		        }

		        //Region - total apuração mensal
		        //------------------------------
		        if (oDs.Tables["TotApurMen"].Rows.Count > 0)
		        {
		            sQuery.Append(" Insert Into cndreinf_tlz_total_apur_men (id_processo, crMen, vlrCRMenDCTF) Values");
		            bool first = true;
		            foreach (DataRow dr in oDs.Tables["TotApurMen"].Rows)
		            {
		                if (first == false)
		                    sQuery.Append(",");

		                sQuery.AppendFormat(" ( {0}, {1}, {2} )", id_processo, Parametro(oValores, dr["crMen"]), Parametro(oValores, dr["vlrCRMenDCTF"].ToString().Replace(",", ".")));
		                first = false;
		            }
		        }

		        //Region - total apuração diária
		        //------------------------------
		        if (oDs.Tables["TotApurDia"].Rows.Count > 0)
		        {
		            sQuery.Append(" Insert Into cndreinf_tlz_total_apur_dia (id_processo, perApurDia, CRDia, vlrCRDiaDCTF) Values");
		            bool first = true;
		            foreach (DataRow dr in oDs.Tables["TotApurDia"].Rows)
		            {
		                if (first == false)
		                    sQuery.Append(",");

		                sQuery.AppendFormat(" ( {0}, {1}, {2}, {3} )", id_processo, Parametro(oValores, dr["perApurDia"]), Parametro(oValores, dr["CRDia"]), Parametro(oValores, dr["vlrCRDiaDCTF"].ToString().Replace(",", ".")));
		                first = false;
		            }
		        }

		        // One value list serves all four blocks, so numbering carries on between them. For
		        // example, two ApurMen rows use @p_V0 to @p_V7, and the first ApurDia row starts
		        // at @p_V8.
		        GravaTotalizadores_Processa(sQuery.ToString(), oValores);
		    }
		    catch (System.Exception ex)
		    {
		        throw new System.Exception("[Processos.GravaTotalizadores] " + Global.errorMsg(ex));
		    }
		    finally
		    {
		        sQuery = null;
		    }
		}

		private void GravaTotalizadores_Processa(string sQuery)
		{
			GravaTotalizadores_Processa(sQuery, new List<object>());
		}

		private static string Parametro(List<object> oValores, object valor)
		{
			oValores.Add(valor);
			return "@p_V" + (oValores.Count - 1).ToString();
		}

		private void GravaTotalizadores_Processa(string sQuery, List<object> oValores)
		{
			string sStrTmpConexao = (string.IsNullOrWhiteSpace(Global.StringConexao) ? BaseUtility.Retorna_StringConexao_eSocial() : BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao));
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(sStrTmpConexao, "System.Data.SqlClient", false);

			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando(sQuery);
			oCmd.CommandType = CommandType.Text;
			// The whole delete-and-insert batch runs as one command with a 120-second timeout.
			oCmd.CommandTimeout = 120;
			// One parameter is created per list entry, in list order, named to match the
			// placeholders from Parametro. A C# null is sent as DBNull.Value.
			for (int i = 0; i < oValores.Count; i++)
			{
				System.Data.Common.DbParameter param = cDAL.Cria_Parametro("@p_V" + i.ToString());
				param.IsNullable = true;
				param.Value = oValores[i] ?? DBNull.Value;
				oCmd.Parameters.Add(param);
			}
			try
			{
				cDAL.ExecuteNonQuery(ref oCmd);
			}
			catch (System.Exception ex)
			{
				throw new System.Exception("[Processos.GravaTotalizadores_Processa] " + Global.errorMsg(ex));
			}
		}

		public void FecharCompetencia(List<ProcessosEntidade> processosEntidades)
		{
			try
			{
				ProcessaEtapas(Etapas.Fechar_Competencia, processosEntidades);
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
		/// Runs the Fim_Processamento stage for one entity. ProcessaEtapas also calls this stage
		/// itself after a failed Atualizacao.
		/// </summary>
		public void FinalizaProcessamento(ProcessosEntidade processo)
		{
			try
			{
				List<ProcessosEntidade> processosList = new List<ProcessosEntidade>();
				processosList.Add(processo);
				ProcessaEtapas(Etapas.Fim_Processamento, processosList);
			}
			catch (System.Exception ex)
			{
				throw new Exception("[Processos.FinalizaProcessamento] " + Global.errorMsg(ex));
			}
		}

		public DataSet ProcessaEtapas(Etapas etapa, List<ProcessosEntidade> processosEntidades)
		{
			// Connection priority: the instance's _StringConexao, then Global.StringConexao, and
			// then the BaseUtility default. The first two pass through
			// Recupera_StringConexao_eSocial.
			string stringConexao = string.Empty;
			if (!string.IsNullOrEmpty(_StringConexao))
			{
			    stringConexao = BaseUtility.Recupera_StringConexao_eSocial(_StringConexao);
			}
			else
            {
				stringConexao = (string.IsNullOrWhiteSpace(Global.StringConexao) ? BaseUtility.Retorna_StringConexao_eSocial() : BaseUtility.Recupera_StringConexao_eSocial(Global.StringConexao));
			}
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(stringConexao, "System.Data.SqlClient", false);
			// The procedure name comes from the enum member name in upper case. For example,
			// Etapas.Fechar_Competencia calls RESP_PROCESSOS_FECHAR_COMPETENCIA, so renaming a
			// member changes which procedure runs.
			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando("RESP_PROCESSOS_" + etapa.ToString("F").ToUpper());
			oCmd.CommandType = CommandType.StoredProcedure;
			oCmd.CommandTimeout = 120;
			System.Data.Common.DbParameter[] oParam = null;
			// ProcessosLayout.AlimentaTabela decides the column layout of the table sent to the
			// procedure.
			DataTable oProcessos = ProcessosLayout.AlimentaTabela(processosEntidades);
			// Only these three stages get @p_SISTEMA; Autorizacao, Fechar_Competencia and
			// Fim_Processamento get the table alone.
			if (etapa == Etapas.Atualizacao || etapa == Etapas.Operacao || etapa == Etapas.Apuracao)
			{
				oParam = new System.Data.Common.DbParameter[] {
					cDAL.Cria_Parametro("@p_PROCESSOS"), cDAL.Cria_Parametro("@p_SISTEMA")
				};
				foreach (System.Data.Common.DbParameter param in oParam)
					param.IsNullable = true;

				oParam[0].Value = oProcessos;
				oParam[1].Value = _CodSistema;
			}
			else
			{
				oParam = new System.Data.Common.DbParameter[] {
					cDAL.Cria_Parametro("@p_PROCESSOS")
				};
				foreach (System.Data.Common.DbParameter param in oParam)
					param.IsNullable = true;

				oParam[0].Value = oProcessos;
			}

			oCmd.Parameters.AddRange(oParam);

			DataSet oDs = new DataSet();
			try
			{
				cDAL.ExecuteQuery(ref oCmd, ref oDs, "table");
				return oDs;
			}
			catch (GoException ex)
			{
				// With no Global.StringConexao the exception type is kept. Otherwise a failed
				// Atualizacao first runs Fim_Processamento for the same entities and then throws a
				// plain Exception tagged with the stage. If that second call fails, its exception
				// is thrown instead. It does not recurse again, because that stage is not
				// Atualizacao.
				if (string.IsNullOrWhiteSpace(Global.StringConexao))
					throw new GoException(ex.Message);
				else
				{
					if (etapa == Etapas.Atualizacao)
						ProcessaEtapas(Etapas.Fim_Processamento, processosEntidades);
					throw new System.Exception("[Processos.ProcessaEtapas." + etapa.ToString("F") + "] " + Global.errorMsg(ex));
				}
			}
			catch (GoExceptionOperacional ex)
			{
				if (string.IsNullOrWhiteSpace(Global.StringConexao))
					throw new GoExceptionOperacional(ex.Message);
				else
				{
					if (etapa == Etapas.Atualizacao)
						ProcessaEtapas(Etapas.Fim_Processamento, processosEntidades);
					throw new System.Exception("[Processos.ProcessaEtapas." + etapa.ToString("F") + "] " + Global.errorMsg(ex));
				}
			}
			catch (System.Exception ex)
			{
				if (string.IsNullOrWhiteSpace(Global.StringConexao))
					throw new Exception(ex.Message);
				else
				{
					if (etapa == Etapas.Atualizacao)
						ProcessaEtapas(Etapas.Fim_Processamento, processosEntidades);
					throw new Exception("[Processos.ProcessaEtapas." + etapa.ToString("F") + "] " + Global.errorMsg(ex));
				}
			}
			finally
			{
				oCmd = null;
				cDAL = null;
				oProcessos = null;
			}
		}

		public void GerarEventosMovimentacao()
		{
			try
			{
				// Runs the generation with no key, month, year or retention filter, so the log
				// lines below are written.
				GerarEventosMovimentacao(null, null, null, null);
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

		public void GerarEventosMovimentacao(int? Chave, int? Mes, int? Ano)
		{
			try
			{
				// Same as the full overload with Tipo_Retencao sent as null.
				GerarEventosMovimentacao(Chave, Mes, Ano, null);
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

		public void GerarEventosMovimentacao(int? Chave, int? Mes, int? Ano, int? Tipo_Retencao)
		{
			if (string.IsNullOrEmpty(_StringConexao))
			{
				// The connection chosen here is stored on the instance. Later ProcessaEtapas
				// calls, through Operacao, then take _StringConexao before Global.StringConexao.
				_StringConexao = (string.IsNullOrWhiteSpace(Global.StringConexao) ? BaseUtility.Retorna_StringConexao() : Global.StringConexao);
			}
			DALTelmerix.csDALTelmerix cDAL = new DALTelmerix.csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
			System.Data.Common.DbCommand oCmd = cDAL.Cria_Comando("GLBSP_GERACAO_MOVIMENTOS_ENVIOS_PENDENTES");
			oCmd.CommandType = CommandType.StoredProcedure;
			DataTable oDt = new DataTable();
			System.Data.Common.DbParameter[] oParam = {
				cDAL.Cria_Parametro("@p_SISTEMA"), cDAL.Cria_Parametro("@p_CHAVE"), cDAL.Cria_Parametro("@p_MES"), cDAL.Cria_Parametro("@p_ANO"), cDAL.Cria_Parametro("@p_TIPO_RETENCAO")
			};
			foreach (System.Data.Common.DbParameter param in oParam)
				param.IsNullable = true;

			// Nullable filters are passed as given, so an unset value reaches the procedure as
			// null.
			oParam[0].Value = _CodSistema;
			oParam[1].Value = Chave;
			oParam[2].Value = Mes;
			oParam[3].Value = Ano;
			oParam[4].Value = Tipo_Retencao;
			oCmd.Parameters.AddRange(oParam);

			try
			{
				cDAL.ExecuteQuery(ref oCmd, ref oDt);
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

			// Each distinct pair of condominio and evento is handled in turn. The rows of that
			// condominio and event are sent to Operacao together.
			if (oDt.Rows.Count > 0)
			{
				// Groups the pending rows by their distinct (condominio, evento) pairs. For
				// example, rows (10, 2010), (10, 2010) and (10, 4010) give two groups: (10, 2010)
				// and (10, 4010).
				foreach (DataRow dr in oDt.DefaultView.ToTable("DistinctTable", true, new string[] {"condominio", "evento"}).Rows)
				{
					if (Chave == null)
					{
						// Logged only for runs without Chave. The entity label follows
						// _CodSistema: 85 gives "do condomínio", 90 gives "do locador", and
						// anything else gives "da empresa". Events other than 2010 get "de
						// reabertura".
						Global.GravarLog("Gerando eventos " + (dr["evento"].ToString() != "2010" ? "de reabertura " : "") + "da movimentação " + (_CodSistema == 85 ? "do condomínio: " : (_CodSistema == 90 ? "do locador: " : "da empresa: ")) + dr["condominio"].ToString(), _StringConexao);
					}

                    List<ProcessosEntidade> processosEntidades = new List<ProcessosEntidade>();
					// The filter is built from the group's values as text and compares condominio
					// and evento without quotes.
					foreach (DataRow item in oDt.Select("condominio = " + dr["condominio"].ToString() + " and evento = " + dr["evento"].ToString()))
					{
						// Rows with a blank condominio are skipped, so a group made of only such
						// rows reaches Operacao as an empty list.
						if (!string.IsNullOrWhiteSpace(item["condominio"].ToString()))
						{
							int? eventoExclusao;
							eventoExclusao = null;
							// A blank evento_exclusao stays null; otherwise it must parse as an
							// int, or int.Parse throws.
							if (!string.IsNullOrWhiteSpace(item["evento_exclusao"].ToString()))
								eventoExclusao = int.Parse(item["evento_exclusao"].ToString());

							// The Funcao string and the fixed user "geracao_movimento" mark these
							// entities as coming from movement generation. Funcao changes with the
							// system code, as the log label does.
							processosEntidades.Add(new ProcessosEntidade
							{
								Funcao = _CodSistema == 85 ? "CND@GerMovimentos" : (_CodSistema == 90 ? "IMV@GerMovimentos" : "GER@GerMovimentos"), 
								Condominio = int.Parse(item["condominio"].ToString()), 
								Codigo = item["codigo"].ToString(), 
								Id_Log = int.Parse(item["id_log"].ToString()), 
								Usuario = "geracao_movimento", 
								Evento = int.Parse(item["evento"].ToString()), 
								Mes = Convert.ToInt32(item["mes"]), 
								Ano = Convert.ToInt32(item["ano"]), 
								Remover_Contribuinte_Base_Teste = false, 
								Evento_Exclusao = eventoExclusao
							});
						}
					}

					try
					{
						// Each group is sent in its own Operacao call. A failure stops the loop,
						// and the groups already sent stay processed.
						Operacao(processosEntidades);
					}
					catch (System.Exception ex)
					{
						// Without Chave the message names the entity type and code of the failing
						// group; with Chave only the original message is thrown.
						if (Chave == null)
							throw new System.Exception("[Reinf.GerarEventosMovimentacao] " + (!string.IsNullOrWhiteSpace(dr["condominio"].ToString()) ? (_CodSistema == 85 ? "(Condomínio: " : (_CodSistema == 90 ? "(Locador: " : "(Empresa: ")) + dr["condominio"].ToString() + ") " : "") + Global.errorMsg(ex));
						else
							throw new System.Exception(ex.Message);
					}
					finally
					{
						oCmd = null;
						cDAL = null;
					}
				}
			}
		}
    }
}
