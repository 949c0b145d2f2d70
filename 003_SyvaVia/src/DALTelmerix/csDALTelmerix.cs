using System;
using System.Collections;
using System.Data;
using System.Configuration;
using System.Data.Common;
using SyvaVia;
using GoStorage;
using Newtonsoft.Json;
using SyvaVia.Models;
using SyvaVia.Helpers;
using System.Linq;
using System.Text;

namespace DALTelmerix
{
    /// <summary>
    /// Classe responsável pela execução dos comandos do DB, ela é herdada por todas as outras classes
    /// </summary>
    public class csDALTelmerix
    {
        // fabrica de classes que habilita a instanciação de novas classes
        private DbProviderFactory oFactory;
        // objeto de conexão, que será usado em todos os comandos
        private DbConnection _cnn;
        // nome do provider responsável pela conexão
        private string _sProvider;
        // string de conexão que será utilizada para conexão com o DB (espelha o arquivo do config)
        private string _sStringconexao;
        // indica se a conexão será mantida aberta entre os comandos - aumenta o desempenho, evitando o tempo hábil de abertura da conexão, mesmo em um pool
        private bool _bManterconexao;
        // indica que a conexão está aberta
        private bool _ConexaoAberta;
        // contem os parâmetros referente a operação (log) para criação do log - lista pois pode ter mais de uma tabela afetada. ex: proc_venda
        private ParamLog[] _ParamLog;
        // indica se a conexão será mantida aberta entre os comandos de apoio ao log - aumenta o desempenho, evitando o tempo hábil de abertura da conexão, mesmo em um pool
        private bool _bManterconexaoLog;
        // caso seja manipulada uma transação, esse é o objeto que será usado para confirmação e/ou cancelamento dessa transação
        private DbTransaction _trans;
        // contem a data e hora de inicio da operação para registro no log
        private DateTime _Inicio_Processo;
        // contem a data e hora de fim operação para registro no log
        private DateTime _Final_Processo;
        // ocorrência para registro no log
        private string _Ocorrencia;
        // armazena o código do log, no caso de ter mais de uma query no mesmo trecho de código com conexão ja aberta
        private int _IdLog;

        // constante com o nome do provider sql server
        public const string SqlProvider = "System.Data.SqlClient";
        // código do sistema, se for ERP não informar, usar construtor padrão
        private int _Codigo_Sistema = 0;

        public int Codigo_Sistema
        {
            get { return _Codigo_Sistema; }
            set { _Codigo_Sistema = value; }
        }

        public string Usuario
        {
            get { return _Usuario; }
            set { _Usuario = value; }
        }

        public DbProviderFactory pFactory
        {
            get { return oFactory; }
        }

        public string ConnectionString
        {
            get { return _sStringconexao; }
        }

        public string Provider
        {
            get { return _sProvider; }
        }

        public bool ManterConexao
        {
            get { return _bManterconexao; }
        }

        public bool ConexaoAberta
        {
            get { return _ConexaoAberta; }
            set { _ConexaoAberta = value; }
        }

        public ParamLog[] ParamLog
        {
            get { return _ParamLog; }
            set { _ParamLog = value; }
        }

        public int IdLog
        {
            get { return _IdLog; }
            set { _IdLog = value; }
        }

        private string _Usuario = String.Empty;

        /// <summary>
        /// construtor padrão, usa valores default (app ou web config) para conectar
        /// </summary>
        public csDALTelmerix()
        {
            _ParamLog = null;
            GetConnection();
        }
        public csDALTelmerix(string sChave)
        {
            _ParamLog = null;
            GetConnection();
        }
        /// <summary>
        /// construtor que traz somente a string de conexão do app config, mas ignora o parâmetro manter conexão;
        /// assume como true manterconexao e no log
        /// </summary>
        /// <param name="sStringConexao">string de conexão com o DB</param>
        public csDALTelmerix(string sStringConexao, System.Nullable<bool> aux)
        {
            _sStringconexao = sStringConexao;
            _ParamLog = null;

            GetConnection();

        }

        public csDALTelmerix(string StringConexao, string StringProvider, bool ManterConexao)
        {
            // string de conexão que será usada de default, desde que não tenha substituída nos comandos
            _sStringconexao = StringConexao;
            //provider de conexão que será usado de default, desde que não tenha substituída nos comandos
            _sProvider = StringProvider;
            // indica se a conexão será mantida aberta entre os comandos de default, desde que não tenha substituída nos comandos
            _bManterconexao = ManterConexao;

            _ParamLog = null;

            // instancia uma fábrica de objeto, de acordo com o nome do Provider
            oFactory = DbProviderFactories.GetFactory(_sProvider);
            _cnn = oFactory.CreateConnection();
            _cnn.ConnectionString = _sStringconexao;
        }


        /// <summary>
        /// Recupera os parâmetros default de conexão DB - deve-se usar apenas se o parâmetro manterconexao não estiver com true no app ou web config;
        /// caso tenha true, apenas a instancia em memória inicial será utilizada nos outros comandos
        /// </summary>
        private void GetConnection()
        {
            GetFactory();

            // The connection is built only once per instance. When a connection string was passed
            // to a constructor, only ManterConexao is read from configuration.
            if (String.IsNullOrWhiteSpace(_sStringconexao) || _cnn == null)
            {
                if (String.IsNullOrWhiteSpace(_sStringconexao))
                    _sStringconexao = BaseUtility.Retorna_StringConexao();

                // Convert.ToBoolean throws when the value is not "true" or "false"
                // (case-insensitive), and ToString throws when the key is missing.
                _bManterconexao = Convert.ToBoolean(ConfigurationManager.AppSettings["ManterConexao"].ToString());

                if (String.IsNullOrWhiteSpace(_sStringconexao) || oFactory == null)
                    throw new GoException("Parâmetros de conexão não identificados");

                _cnn = oFactory.CreateConnection();
                _cnn.ConnectionString = _sStringconexao;
            }
        }

        /// <summary>
        /// Cria uma fabrica para gerar novas instancias de classes
        /// </summary>
        private void GetFactory()
        {
            if (String.IsNullOrWhiteSpace(_sProvider) || oFactory == null)
            {
                if (String.IsNullOrWhiteSpace(_sProvider))
                    _sProvider = ConfigurationManager.AppSettings["Provider"].ToString();

                if (String.IsNullOrWhiteSpace(_sProvider))
                    throw new GoException("Parâmetros do provedor de conexão não identificados");

                // instancia uma fábrica de objeto, de acordo com o nome do Provider
                oFactory = DbProviderFactories.GetFactory(_sProvider);
            }
        }

        /// <summary>
        /// Abre uma conexão com o DB caso a mesma já não esteja aberta
        /// </summary>
        public void AbrirConexao()
        {
            GetConnection();

            if (_cnn.State != ConnectionState.Open)
            {
                _cnn.Open();
                _ConexaoAberta = true;

                // These session settings are applied each time the connection is physically
                // opened. They make string dates parse as day/month/year and server messages come
                // back in Portuguese. A connection that is already open skips them.
                DbCommand _cmd = Cria_Comando("SET LANGUAGE Brazilian");
                _cmd.Connection = _cnn;
                _cmd.ExecuteNonQuery();
                _cmd.Dispose();

                DbCommand _cmd2 = Cria_Comando("SET DATEFORMAT dmy");
                _cmd2.Connection = _cnn;
                _cmd2.ExecuteNonQuery();
                _cmd2.Dispose();
            }
        }

        /// <summary>
        /// Fecha uma conexão com o DB caso a mesma esteja aberta
        /// </summary>
        public void FechaConexao()
        {
            if (_cnn.State == ConnectionState.Open)
            {
                _cnn.Close();
                _ConexaoAberta = false;
            }
        }

        /// <summary>
        /// Cria um registro de log no DB, porém, para isso é necessário informar previamente os parâmetros referente a operação (log)
        ///  - função que deve ser chamada ANTES do comando que será executado
        /// </summary>
        /// <param name="_cmd">comando do DB, com os dados passados pela aplicação (objeto alterado para adicionar os parâmetros com valores que serão registrados no log)</param>
        private void LogAntes(ref DbCommand _cmd)
        {
            //  verifica se foi passado os parametros de log - nesse caso não executa nada, pois a função MontaQueryLog não será chamada no outro método
            if (_ParamLog == null)
                return;

            //verifica qual a data e hora de inicio do processo
            _Inicio_Processo = System.DateTime.Now;
            //limpa a ocorrência
            _Ocorrencia = string.Empty;
            // variavel que gerencia se a conexão será fechada, deve ser executada com a conecão aberta - no caso de log - um comando auxiliar é usado para uso do resultado posteriormente
            _bManterconexaoLog = _bManterconexao;
            // mantém a conexão aberta durante os comandos de log
            _bManterconexao = true;

            //percorre cada tabela envolvida no log e seleciona o registro que será alterado ou excluído
            foreach (ParamLog item in _ParamLog)
            {
                // An insert has no previous row, so only updates and deletes are read before the
                // command runs.
                if (item._operacao != 'I')
                {

                    item._cmd = Cria_Comando(string.Empty);
                    item._cmd.CommandText = "select " + item._colunas + " from " + item._tabela +
                        " (nolock) where " + MontaQueryLog(item._where, item._index_param_update_delete, _cmd, item._cmd);
                    item._cmd.CommandType = CommandType.Text;
                    ExecuteQuerySemLog(ref item._cmd, ref item._dt);

                    // For an update whose row is not found in the main table, the row is read from
                    // the mirror table instead.
                    if (item._operacao == 'U' && item._dt.Rows.Count == 0 && item._tabela_espelho != string.Empty)
                    {
                        item._cmd = Cria_Comando(string.Empty);
                        item._cmd.CommandText = "select " + item._colunas + " from " + item._tabela_espelho +
                            " (nolock) where " + MontaQueryLog(item._where, item._index_param_update_delete, _cmd, item._cmd);
                        item._cmd.CommandType = CommandType.Text;
                        ExecuteQuerySemLog(ref item._cmd, ref item._dt);
                    }
                }
            }



        }

        /// <summary>
        /// Cria um registro de log no DB, porém, para isso é necessário informar previamente os parâmetros referente a operação (log)
        /// - função que deve ser chamada DEPOIS do comando que será executado
        /// </summary>
        /// <param name="_cmd">comando do DB, com os dados passados pela aplicação (objeto alterado para adicionar os parâmetros com valores que serão registrados no log)</param>
        private void LogDepois(ref DbCommand _cmd)
        {
            //  verifica se foi passado os parametros de log - nesse caso não executa nada, pois a função MontaQueryLog não será chamada no outro método
            if (_ParamLog == null)
                return;

            // verifica qual a data e hora de fim do processo
            _Final_Processo = System.DateTime.Now;

            // se não ocorreu erro, vai rodar a seleção posterior, se ocorreu erro, a partir do código para que seja adicionado a mensagem de erro no log
            if (string.IsNullOrWhiteSpace(_Ocorrencia))
            {
                //percorre cada tabela envolvida no log e seleciona o registro gerado ou alterado
                foreach (ParamLog item in _ParamLog)
                {
                    // A delete has no resulting row, so only inserts and updates are read after
                    // the command.
                    if (item._operacao != 'D')
                    {

                        item._cmd = Cria_Comando(string.Empty);
                        item._cmd.CommandText = "select " + item._colunas + " from " + item._tabela +
                            " (nolock) where " + MontaQueryLog(item._where, item._operacao == 'U' ? item._index_param_update_delete : item._index_param_insert, _cmd, item._cmd);
                        item._cmd.CommandType = CommandType.Text;
                        ExecuteQuerySemLog(ref item._cmd, ref item._dt);

                        // An update that found its row, or an insert that found none, is read
                        // again from the mirror table when one is set. That result replaces _dt.
                        if ((item._operacao == 'U' && item._dt.Rows.Count == 1) || (item._operacao == 'I' && item._dt.Rows.Count == 0))
                        {
                            if (item._tabela_espelho != string.Empty)
                            {
                                item._cmd = Cria_Comando(string.Empty);
                                item._cmd.CommandText = "select " + item._colunas + " from " + item._tabela_espelho +
                                    " (nolock) where " + MontaQueryLog(item._where, item._operacao == 'U' ? item._index_param_update_delete : item._index_param_insert, _cmd, item._cmd);
                                item._cmd.CommandType = CommandType.Text;
                                ExecuteQuerySemLog(ref item._cmd, ref item._dt);
                            }
                        }
                    }
                }
            }


            // restaura a configuração original de manter a conexão aberta
            _bManterconexao = _bManterconexaoLog;

            // adiciona a gravação do log na execução do comando
            LogOperacao(ref _cmd);

            // verifica se comando não ficará aberto
            if (!_bManterconexaoLog)
                FechaConexao();
        }

        /// <summary>
        /// Cria um registro de log no DB no banco de log 
        /// </summary>
        /// <param name="_cmd">comando do DB, com os dados passados pela aplicação (objeto alterado para adicionar os parâmetros com valores que serão registrados no log)</param>
        private void LogOperacao(ref DbCommand _cmd)
        {
            GoLOG telmerix_log;
            // System code 0 uses GoLOG's default connection. Any other code derives the log
            // connection from this instance's connection string.
            if (_Codigo_Sistema == 0)
                telmerix_log = new GoLOG();
            else
                telmerix_log = new GoLOG(BaseUtility.Recupera_StringConexao_Log(_sStringconexao));

            //percorre cada tabela envolvida no log e verifica se comando que será executado (insert, update ou delete) foi executado com sucesso
            foreach (ParamLog item in _ParamLog)
            {
                //se origem nula preenche com zero 
                if (item._origem == null)
                    item._origem = 0;

                // Rows captured by the snapshots are logged with their values from the first row.
                // With no rows, a log entry is written only when an error occurred, and it records
                // the command's parameters instead.
                if (item._dt != null && item._dt.Rows.Count > 0)
                {
                    //Guardando as alterações no banco
                    telmerix_log.PrepararLog(item._dt);

                    // declaração de parâmetros que serão usados no Gravar
                    Nullable<int> codigo;
                    string codigoEmpresa = string.Empty;
                    string codigoFilial = string.Empty;
                    string codigoProduto = string.Empty;

                    codigo = null;
                    // identifica no resulset dos log's os que serão usados para gravações no log
                    if (!string.IsNullOrWhiteSpace(item._coluna_codigo1) && item._dt.Rows[0][item._coluna_codigo1] != null
                        && !string.IsNullOrWhiteSpace(item._dt.Rows[0][item._coluna_codigo1].ToString()))
                        codigo = new int?(Convert.ToInt32(item._dt.Rows[0][item._coluna_codigo1]));

                    if (!String.IsNullOrWhiteSpace(item._coluna_codigo3) && item._dt.Rows[0][item._coluna_codigo3] != null)
                        codigoEmpresa = item._dt.Rows[0][item._coluna_codigo3].ToString();

                    if (!String.IsNullOrWhiteSpace(item._coluna_codigo5) && item._dt.Rows[0][item._coluna_codigo5] != null)
                        codigoFilial = item._dt.Rows[0][item._coluna_codigo5].ToString();

                    if (!String.IsNullOrWhiteSpace(item._coluna_codigo6) && item._dt.Rows[0][item._coluna_codigo6] != null)
                        codigoProduto = item._dt.Rows[0][item._coluna_codigo6].ToString();

                    if (_Codigo_Sistema == 0)
                    {
                        // When the system code is 99, the product code takes the place of the
                        // second branch argument.
                        if (BaseUtility.GetCodigoSistema() != 99)
                        {
                            _IdLog = telmerix_log.Gravar(item._funcao, item._operacao,
                                item._origem.Value, codigo, codigo, codigoEmpresa, codigoEmpresa,
                                codigoFilial, codigoFilial, _Inicio_Processo, _Final_Processo, _Ocorrencia);
                        }
                        else
                        {
                            _IdLog = telmerix_log.Gravar(item._funcao, item._operacao,
                                item._origem.Value, codigo, codigo, codigoEmpresa, codigoEmpresa,
                                codigoFilial, codigoProduto, _Inicio_Processo, _Final_Processo, _Ocorrencia);
                        }
                    }
                    else
                    {
                        _IdLog = telmerix_log.Gravar(_Codigo_Sistema, _Usuario, item._funcao, item._operacao,
                            item._origem.Value, codigo, codigo, codigoEmpresa, codigoEmpresa,
                            codigoFilial, codigoProduto, _Inicio_Processo, _Final_Processo, _Ocorrencia);
                    }
                }
                else if (!String.IsNullOrWhiteSpace(_Ocorrencia))
                {
                    //Guardando as alterações no banco
                    string parametros = Leitura_Parametro(ref _cmd); // Leitura dos parâmetros
                    _IdLog = telmerix_log.Gravar(item._funcao, item._operacao, parametros, string.Empty,
                        item._origem.Value, (int?)null, (int?)null, (string)null, (string)null, (string)null, (string)null, _Inicio_Processo, _Final_Processo, _Ocorrencia);
                }

                // Each ParamLog entry is disposed after logging, so the same array cannot drive a
                // second logged command.
                item.Dispose();
            }
        }

        /// <summary>
        /// Monta o where usado no comando de log que será disparado, esse processo não é obrigatório, apenas para comandos que envolvem dados específicos
        /// </summary>
        /// <param name="condicao">string de pesquisa nas tabelas, com {+ numero de sequência do parâmetro na query} no lugar dos valores dos parâmetros</param>
        /// <param name="indices">indices que os parâmetros serão identificados nos parâmetros da chamada ao DB, passados na função Execute</param>
        /// <param name="_cmd">Objeto de comando original (DB), apenas repassando os seus parâmetros (Parameters)</param>
        /// <param name="_cmdLog">Objeto de comando de log, que recebe os parâmetros usados na clausula where</param>
        /// <returns>string da clausula where com os parâmetros no lugar dos valores</returns>
        private string MontaQueryLog(string condicao, string indices, DbCommand _cmd, DbCommand _cmdLog)
        {

            // i numbers the placeholders in the order the indices are listed. For example, indices
            // "2;cod" with condition "a={0} and b={1}" gives a=@log_p0 from parameter 2 and
            // b=@log_p1 from @p_cod.
            int i = 0;

            // verifica se tem os índices dos parametros
            if (indices != "")
            {
                // percorre cada índice (separado por ; - ponto e vírgula)
                foreach (string item in indices.Split(';'))
                {
                    int? _indice = null;

                    int resultado = 0;
                    // An entry that is a number is a parameter position. Otherwise it is a name,
                    // and the "@p_" prefix is added when it is missing.
                    if (!int.TryParse(item, out resultado))
                    {
                        // separar entre _prefixo + "_" + nome do parametro
                        string _nome = item;
                        if (!_nome.StartsWith("@p_", StringComparison.OrdinalIgnoreCase))
                            _nome = "@p_" + _nome;

                        _indice = _cmd.Parameters.IndexOf(_nome);
                    }
                    else
                        _indice = resultado;

                    DbParameter _origem = _cmd.Parameters[_indice.Value];
                    string _nomeLog = "@log_p" + i.ToString();
                    // String values are trimmed before comparison, and a null value becomes
                    // DBNull.
                    object _valor = _origem.Value is string ? ((string)_origem.Value).Trim() : _origem.Value;

                    // o valor é passado como parâmetro do comando de log
                    condicao = condicao.Replace("{" + i.ToString() + "}", _nomeLog);
                    _cmdLog.Parameters.Add(GetParameter(_origem.DbType, _nomeLog, _valor ?? DBNull.Value, true, null, null, null, null));

                    i++;
                }
            }

            return condicao;
        }

        /// <summary>
        /// Executa um comando no DB que não utilize valores que serão retornados - insert, update, delete, ou outra chamada de sp's
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        public void ExecuteNonQuery(ref DbCommand _cmd)
        {
            AbrirConexao();
            _cmd.Connection = _cnn;

            try
            {
                // create log antes do comando de DB ser executado
                LogAntes(ref _cmd);

                Carregar_Timeout_Padrao(ref _cmd);

                _cmd.ExecuteNonQuery();


            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // The message is stored before rethrowing so that LogDepois, running in finally,
                // records the failure.
                _Ocorrencia = ex.Message;
                throw TratarSqlException(ex);
            }
            catch (Exception ex)
            {

                _Ocorrencia = ex.Message;

                throw;
            }
            finally
            {
                // create log depois do comando de DB ser executado
                LogDepois(ref _cmd);

                // The caller's command is disposed here, so it cannot be executed again.
                _cmd.Dispose();

                 if (!_bManterconexao)
                    FechaConexao();
            }
        }

    



        /// <summary>
        /// Ecexuta um comando do DB e traz o resultado da consulta em um ArrayList
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        /// <param name="returnArrayValue">arraylist que receberá o resultado da consulta</param>
        public void ExecuteQuery(ref DbCommand _cmd, ref ArrayList returnArrayValue)
        {
            AbrirConexao();
            _cmd.Connection = _cnn;

            try
            {

                Carregar_Timeout_Padrao(ref _cmd);

                DbDataReader dr = _cmd.ExecuteReader();
                while (dr.Read())
                {
                    //traz apenas a primeira coluna do arraylist
                    returnArrayValue.Add(dr[0]);
                }
                dr.Close();

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw TratarSqlException(ex);
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                _cmd.Dispose();

                if (!_bManterconexao)
                    FechaConexao();

            }

        }

        // sobrecarga para passar adicionar todas as colunas retornadas
        public void ExecuteQuery(ref DbCommand _cmd, ref ArrayList returnArrayValue, bool TodasColunas)
        {
            // With TodasColunas, all columns are flattened row by row into one list. For example,
            // 2 rows of 3 columns give 6 items: row 0's three values, then row 1's.
            if (!TodasColunas)
            {
                ExecuteQuery(ref _cmd, ref returnArrayValue);
                return;
            }

            AbrirConexao();
            _cmd.Connection = _cnn;

            try
            {
                Carregar_Timeout_Padrao(ref _cmd);

                DbDataReader dr = _cmd.ExecuteReader();
                while (dr.Read())
                {
                    //traz todas as colunas no arraylist
                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        returnArrayValue.Add(dr[i]);
                    }

                }
                dr.Close();

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw TratarSqlException(ex);
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                _cmd.Dispose();

                if (!_bManterconexao)
                    FechaConexao();

            }

        }

        /// <summary>
        /// Ecexuta um comando do DB e traz o primeiro registro (recordset), utilizar caso queira apenas um valor trazido pela consulta;
        /// caso tenha mais de um resultado ou mais colunas, traz apenas o primeiro resultado (linha, coluna)
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        /// <param name="returnSingleValue">parâmetro de saída - traz o valor da consulta, do comando no DB</param>
        public void ExecuteQuery(ref DbCommand _cmd, ref string returnSingleValue)
        {
            string valor = "";

            AbrirConexao();
            _cmd.Connection = _cnn;

            try
            {

                Carregar_Timeout_Padrao(ref _cmd);

                DbDataReader returnDataReader = _cmd.ExecuteReader();
                // With no rows, returnSingleValue keeps whatever value the caller passed in.
                if (returnDataReader.HasRows)
                {
                    returnDataReader.Read();
                    valor = returnDataReader[0].ToString();
                    returnSingleValue = valor;
                }
                returnDataReader.Close();

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                throw TratarSqlException(ex);
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                _cmd.Dispose();

                if (!_bManterconexao)
                    FechaConexao();

            }
        }

        /// <summary>
        /// Ecexuta um comando do DB e traz o resultado da consulta em um DataTable
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        /// <param name="returnDataTable">DataTable que receberá o resultado da consulta</param>
        public void ExecuteQuery(ref DbCommand _cmd, ref DataTable returnDataTable)
        {
            // The public DataTable overload always runs with logging enabled.
            ExecuteQuery(ref _cmd, ref returnDataTable, true);
        }

        public void ExecuteQuery(ref DbCommand _cmd, ref DataTable returnDataTable, string colunaCatalogo)
        {
            ExecuteQuery(ref _cmd, ref returnDataTable, true);

            var catalogoWebHelper = new CatalogoWebHelper();
            catalogoWebHelper.PreencherValoresCatalogo(returnDataTable, colunaCatalogo);
        }

        /// <summary>
        /// Ecexuta um comando do DB (Select) e traz o resultado da consulta em um DataTable (usada para rotinas internas do BD)
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        /// <param name="returnDataTable">DataTable que receberá o resultado da consulta</param>
        /// <param name="LOG">Utilizar true quando deseja gravar no log de alguma forma - utilizar false (sobrecarga da função) quando não desejar salvar nenhum log (impactando no processo)</param>
        private void ExecuteQuery(ref DbCommand _cmd, ref DataTable returnDataTable, bool LOG)
        {
            AbrirConexao();
            _cmd.Connection = _cnn;
            DataSet dataSet = null;

            try
            {
                // realiza o log antes de ser processado caso parametrizado
                if (LOG)
                    LogAntes(ref _cmd);
                
                Carregar_Timeout_Padrao(ref _cmd);

                dataSet = new DataSet();

                using (DbDataReader returnDataReader = _cmd.ExecuteReader())
                {
                    // DataTable.Load moves the reader to the next result set and closes it after
                    // the last one, so this reads every result set. Only the first one is
                    // returned.
                    while (!returnDataReader.IsClosed)
                    {
                        DataTable table = new DataTable();
                        table.Load(returnDataReader);

                        // Columns are relaxed so callers can edit, null out or lengthen values
                        // without schema constraint errors.
                        foreach (DataColumn item in table.Columns)
                        {
                            item.AllowDBNull = true; // garante que a coluna aceita nulos
                            item.ReadOnly = false;   // garante que a coluna não é readonly
                            item.MaxLength = -1;     // remove limites de tamanho
                        }

                        dataSet.Tables.Add(table);
                    }
                }
                if (dataSet.Tables.Count > 0)
                {
                    // se o DataTable de destino já tem dados e as mesmas colunas, os registros são adicionados a ele
                    if (returnDataTable != null && returnDataTable.Rows.Count > 0 && returnDataTable.Columns.Count == dataSet.Tables[0].Columns.Count)
                    {
                        var colunasTargetDataTable = returnDataTable.Columns.Cast<DataColumn>();
                        var colunasDataSet = dataSet.Tables[0].Columns.Cast<DataColumn>();

                        // Compara as colunas de forma case-insensitive
                        var naoConsiste = colunasTargetDataTable
                                              .Except(colunasDataSet, DataColumnEqualityComparer.Instance);

                        var resultado = naoConsiste.Count();

                        if (resultado == 0)
                        {
                            // compatíveis, podemos fazer o add dos dados
                            foreach (var row in dataSet.Tables[0].Rows)
                            {
                                // ItemArray is copied by position, so the column order of both
                                // tables must match, not only the names.
                                returnDataTable.Rows.Add(((DataRow)row).ItemArray);
                            }
                        }
                        else returnDataTable = dataSet.Tables[0].Copy();
                    }
                    else
                    {
                        returnDataTable = dataSet.Tables[0].Copy();
                    }
                    
                }

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                _Ocorrencia = ex.Message;
                throw TratarSqlException(ex);
            }
            catch (Exception ex)
            {

                _Ocorrencia = ex.Message;
                throw;
            }
            finally
            {
                // realiza a gravação da operação do log caso exista algum gravação que precise ser realizada 
                if (LOG)
                    LogDepois(ref _cmd);

                _cmd.Dispose();
                // tem de ser liberado pois essa instancia fica persistente no memory leak do IIS
                if (dataSet != null)
                    dataSet.Dispose();

                if (!_bManterconexao)
                    FechaConexao();

            }

        }

        /// <summary>
        /// Ecexuta um comando do DB e traz o resultado da consulta em um DataReader
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        /// <param name="returnDataReader">returnDataReader que receberá o resultado da consulta</param>
        public void ExecuteQuery(ref DbCommand _cmd, ref DbDataReader returnDataReader)
        {
            AbrirConexao();
            _cmd.Connection = _cnn;

            try
            {
                Carregar_Timeout_Padrao(ref _cmd);
                // The reader is returned still open, and nothing here closes it or the connection.
                // The caller must close the reader and then call FinaliseDataReader.
                returnDataReader = _cmd.ExecuteReader();
            }

            catch (System.Data.SqlClient.SqlException ex)
            {
                throw TratarSqlException(ex);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// fecha a conexão utilizada no dataReader, caso ela não deva ser mantida
        /// </summary>

        public void FinalizaDataReader()
        {
            // Closes only when the keep-connection setting is off; otherwise the connection stays
            // open for later commands.
            if (!_bManterconexao)
                FechaConexao();
        }

        /// <summary>
        /// Ecexuta um comando do DB e traz o resultado da consulta em um DataSet
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        /// <param name="returnDataSet">representa o dataset que receberá os dados consultados (pode conter uma ou mais tabelas)</param>
        public void ExecuteQuery(ref DbCommand _cmd, ref DataSet returnDataSet, string nameTableDataSet, string colunaCatalogo)
        {
            ExecuteQuery(ref _cmd, ref returnDataSet, nameTableDataSet);

            var catalogoWebHelper = new CatalogoWebHelper();
            catalogoWebHelper.PreencherValoresCatalogo(returnDataSet, colunaCatalogo);
        }

        /// <summary>
        /// Ecexuta um comando do DB e traz o resultado da consulta em um DataSet
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        /// <param name="returnDataSet">representa o dataset que receberá os dados consultados (pode conter uma ou mais tabelas)</param>
        /// <param name="nameTableDataSet">nome do DataTable Source</param>
        public void ExecuteQuery(ref DbCommand _cmd, ref DataSet returnDataSet, string nameTableDataSet)
        {
            AbrirConexao();
            _cmd.Connection = _cnn;

            try
            {
                // realiza o log antes de ser processado caso parametrizado
                LogAntes(ref _cmd);

                Carregar_Timeout_Padrao(ref _cmd);
                using (DbDataReader returnDataReader = _cmd.ExecuteReader())
                {
                    int i = 0;
                    while (!returnDataReader.IsClosed)
                    {

                        // The first table takes nameTableDataSet, and later ones get a numeric
                        // suffix, such as "Venda", "Venda1" and "Venda2". Result sets without
                        // columns are skipped and do not use up a suffix.
                        DataTable table = new DataTable(nameTableDataSet + (i == 0 ? "" : i.ToString()));

                        table.Load(returnDataReader);
                        if (table.Columns.Count > 0)
                        {
                            foreach (DataColumn item in table.Columns)
                            {
                                item.AllowDBNull = true; // garante que a coluna aceita nulos
                                item.ReadOnly = false;   // garante que a coluna não é readonly
                                item.MaxLength = -1;     // remove limites de tamanho
                            }
                            returnDataSet.Tables.Add(table);
                            i = i + 1;
                        }

                    }
                }

            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                _Ocorrencia = ex.Message;
                throw TratarSqlException(ex);
            }
            catch (Exception ex)
            {

                _Ocorrencia = ex.Message;
                throw;
            }
            finally
            {
                // realiza a gravação da operação do log caso exista alguma gravação que precise ser realizada 
                LogDepois(ref _cmd);

                _cmd.Dispose();
                //Encerrar a conexao
                if (!_bManterconexao)
                    FechaConexao();
            }

        }

        /// <summary>
        /// Ecexuta um comando do DB e traz o resultado da consulta em um DataTable - usada para controlar o log, sem chamar o log, apenas executar os comandos do DB
        /// </summary>
        /// <param name="_cmd">comando do DB</param>
        /// <param name="returnDataTable">DataTable que receberá o resultado da consulta</param>
        private void ExecuteQuerySemLog(ref DbCommand _cmd, ref DataTable returnDataTable)
        {
            ExecuteQuery(ref _cmd, ref returnDataTable, false);
        }

        #region criação de objeto do DB (DbCommand e DbParameter)


        /// <summary>
        /// Retorna um comando de acordo com o tipo de comando, tipo de consulta no DB e nome do comando
        /// </summary>
        /// <param name="comando">query de consulta que será executada no DB</param>
        /// <returns>comando a ser executado no DB</returns>
        public DbCommand Cria_Comando(string comando)
        {
            return GetCommand(null, null, comando);
        }

        /// <summary>
        /// Retorna um comando de acordo com o tipo de comando, tipo de consulta no DB e nome da procedure do DB
        /// </summary>
        /// <param name="comando">nome da Stored Procedure no DB</param>
        /// <param name="tipo">CommandType.StoredProcedure, nome da Stored Procedure no DB</param>
        /// <returns>comando a ser executado no DB</returns>
        public DbCommand Cria_Comando(string comando, System.Data.CommandType tipo)
        {
            return GetCommand(tipo, null, comando);
        }

        /// <summary>
        /// Retorna um comando de acordo com o tipo de comando, tipo de consulta no DB, nome da procedure do DB e informa o timeout de espera de resultado da consulta
        /// </summary>
        /// <param name="comando">nome da Stored Procedure no DB</param>
        /// <param name="tipo">CommandType.StoredProcedure, nome da Stored Procedure no DB</param>
        /// <param name="timeout">Time out que o comando ficará executando</param>
        /// <returns>comando a ser executado no DB</returns>
        public DbCommand Cria_Comando(string comando, System.Data.CommandType tipo, int timeout)
        {
            return GetCommand(tipo, timeout, comando);
        }

        /// <summary>
        /// Retorna um comando de acordo com o tipo de comando, tipo de consulta no DB e nome da procedure do DB e informa o timeout de espera de resultado da consulta
        /// </summary>
        /// <returns>comando a ser executado no DB</returns>
        public DbCommand CriarComando(
            string comando,
            System.Data.CommandType? tipo = null,
            int? timeout = null,
            SyvaVia.Models.ParametroDb[] parametros = null)
        {
            var _comando = GetCommand(tipo, timeout, comando);

            if (parametros != null)
            {
                foreach (var item in parametros)
                {
                    var _parametro = GetParameter(
                        type: item.Tipo,
                        name: item.Nome,
                        value: item.Valor,
                        setDBNull: item.SetDBNull,
                        nullable: item.Nulavel,
                        direction: item.Direcao,
                        size: item.Tamanho,
                        sourceColumn: item.Coluna,
                        loadConfig: false);

                    _comando.Parameters.Add(_parametro);
                }
            }
            return _comando;
        }

        /// <summary>
        /// Retorna um comando de acordo com o tipo de comando, tipo de consulta no DB e nome da procedure do DB e informa o timeout de espera de resultado da consulta
        /// </summary>
        /// <param name="type">tipo de consulta no DB - os mais usados: Text; StoredProcedure</param>
        /// <param name="timeout">Time out que o comando ficará executando</param>
        /// <param name="command">Comando SQL ou nome da stored procedure a ser executado</param>
        /// <returns></returns>
        private DbCommand GetCommand(Nullable<CommandType> type, Nullable<int> timeout, string command)
        {
            GetFactory();
            DbCommand comm = oFactory.CreateCommand();

            comm.CommandText = command;
            // Every command starts at 120 seconds. A timeout of zero or less, or null, leaves this
            // default in place.
            comm.CommandTimeout = 120; // 120 segundos default

            if (type != null)
                comm.CommandType = (CommandType)type;

            if (timeout != null && timeout.Value > 0)
                comm.CommandTimeout = (int)timeout.Value;

            return comm;
        }

        public DbParameter Cria_Parametro(string nome, DbType tipo, int tamanho, string coluna)
        {
            return GetParameter(tipo, nome, null, false, null, null, tamanho, coluna);
        }

        public DbParameter Cria_Parametro(string nome)
        {
            return GetParameter(null, nome, null, false, null, null, null, null);
        }

        public DbParameter Cria_Parametro(string nome, object valor)
        {
            return GetParameter(null, nome, valor, true, null, null, null, null);
        }

        public DbParameter Cria_Parametro(string nome, object valor, bool nulavel)
        {
            return GetParameter(null, nome, valor, true, nulavel, null, null, null);
        }

        public DbParameter Cria_Parametro(string nome, DbType tipo, object valor, bool nulavel)
        {
            return GetParameter(tipo, nome, valor, true, nulavel, null, null, null);
        }

        public DbParameter Cria_Parametro(string nome, ParameterDirection direcao, DbType tipo, Nullable<int> tamanho)
        {
            return GetParameter(tipo, nome, null, false, null, direcao, tamanho, null);
        }

        public DbParameter CriarParametro(
            string nome,
            object valor = null,
            bool setDBNull = false, 
            bool? nulavel = null, 
            DbType? tipo = null, 
            ParameterDirection? direcao = null, 
            int? tamanho = null, 
            string coluna = null)
            {
                return GetParameter(tipo, nome, valor, setDBNull, nulavel, direcao, tamanho, coluna);
            }


        private DbParameter GetParameter(DbType? type, string name, object value, bool setDBNull, bool? nullable, ParameterDirection? direction, Nullable<int> size, string sourceColumn, bool loadConfig = true)
        {
            // With loadConfig false the factory is reloaded only when it does not exist yet.
            // CriarComando uses this to skip the check for every parameter.
            if (loadConfig || oFactory == null)
                GetFactory();

            var _parametro = oFactory.CreateParameter();

            _parametro.ParameterName = name;

            // When value is null and setDBNull is false, Value is left unset on the parameter
            // rather than set to DBNull.
            if (value != null)
                _parametro.Value = value;
            else if (setDBNull)
                _parametro.Value = DBNull.Value;

            if (nullable != null)
                _parametro.IsNullable = (bool)nullable;

            if (!String.IsNullOrWhiteSpace(sourceColumn))
                _parametro.SourceColumn = sourceColumn;

            if (direction != null)
                _parametro.Direction = (ParameterDirection)direction;

            if (type != null)
                _parametro.DbType = (DbType)type;

            // A size of zero or less is ignored, so the provider's own sizing applies.
            if (size != null && size > 0)
                _parametro.Size = (int)size;

            return _parametro;
        }

        #endregion

        #region controle de transação

        /// <summary>
        /// Abre uma transação com o DB, na instancia atual da conexão - todos comandos executados nessa transação, tem de ser através dessa instancia de conexão
        /// </summary>
        /// <returns></returns>
        public DbTransaction BeginTransaction()
        {
            AbrirConexao();

            // Commands meant to run inside this transaction must use this instance's connection.
            _trans = _cnn.BeginTransaction();
            return _trans;
        }

        /// <summary>
        /// Confirma as alterações que estão pendentes no DB gravados dentro da transação aberta pela DAL
        /// </summary>
        public void Commit()
        {
            // The using block disposes the transaction, and the connection is closed even when the
            // keep-connection setting is on.
            using (_trans)
            {
                _trans.Commit();
                FechaConexao();
            }
        }

        /// <summary>
        /// Cancela as alterações que estão pendentes no DB gravados dentro da transação aberta pela DAL
        /// </summary>
        public void Rollback()
        {
            using (_trans)
            {
                _trans.Rollback();
                FechaConexao();
            }
        }

        #endregion

        #region Funções internas da DAL - conexão, tratamento de erro

        /// <summary>
        /// Lê os parametros de entrada e saída do comando do DB, grava um array de string passando as concatenações de ParameterName:Value de cada parâmetro
        /// </summary>
        /// <param name="_cmd">comando do DB, com os parametros de entrada e saída, para ser feito o tratamento</param>
        /// <returns></returns>
        private string Leitura_Parametro(ref DbCommand _cmd)
        {
            var sb = new StringBuilder("<b>Parâmetros de Entrada:</b><br/>");

            foreach (DbParameter item in _cmd.Parameters)
            {
                // Parameter names are shown without their @p_, @p or @ prefixes, and a null value
                // prints as empty. The output is HTML for the log display.
                sb.AppendFormat("<strong>{0}</strong>: {1}", item.ParameterName.Replace("@p_", "").Replace("@p", "").Replace("@", ""), item.Value != null ? item.Value.ToString() : "");
                sb.Append("<br />");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Verifica se o timeout não está configurado no DB, caso esteja, utiliza o timeout superior ao configurado
        /// </summary>
        /// <param name="_cmd"></param>
        private void Carregar_Timeout_Padrao(ref DbCommand _cmd)
        {
            int timeout = Retorna_Timeout();

            // Only raises the timeout, never lowers it. For example, a command at the 120 default
            // with a setting of 600 runs with 600, while a command created with 900 keeps 900.
            if (_cmd.CommandTimeout < timeout)
                _cmd.CommandTimeout = timeout;
        }

        /// <summary>
        /// Traz o tempo padrão de timeout, tempo de espera de resposta de consulta ao db, configurado no DB
        /// </summary>
        /// <returns>Timeout configurado no DB</returns>
        private int Retorna_Timeout()
        {
            // GoTimeout.Timeout is zero until the first read, so the database is queried only
            // once. After that the stored value is reused.
            if (GoTimeout.Timeout == 0)
            {
                string valor = string.Empty;
                DbDataReader returnDataReader;

                // If the paramsistema_adm table does not exist, the query returns 0, and the
                // timeout below falls back to 600.
                DbCommand _cmd = Cria_Comando("if ((select count(1) from dbo.sysobjects where id = object_id(N'paramsistema_adm') and OBJECTPROPERTY(id, N'IsUserTable') = 1) > 0) select valor from paramsistema_adm where codigo = 0 and chave = 'Timeout_Padrao' else select 0 as valor");
                _cmd.CommandType = CommandType.Text;

                AbrirConexao();
                _cmd.Connection = _cnn;
                try
                {

                    returnDataReader = _cmd.ExecuteReader();
                    if (returnDataReader.HasRows)
                    {
                        returnDataReader.Read();
                        valor = returnDataReader[0].ToString();
                    }

                    returnDataReader.Close();
                    returnDataReader.Dispose();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    throw TratarSqlException(ex);
                }
                catch (Exception)
                {
                    throw;
                }
                finally
                {
                    _cmd?.Dispose();
                }
                // An empty or zero setting becomes 600 seconds. Any other value is used as it is;
                // a non-numeric value makes Convert.ToInt32 throw.
                if (string.IsNullOrWhiteSpace(valor) || Convert.ToInt32(valor) == 0)
                    GoTimeout.Timeout = 600;
                else
                    GoTimeout.Timeout = Convert.ToInt32(valor);
            }

            return GoTimeout.Timeout;
        }

        /// <summary>
        /// Monta, a partir dos erros retornados pelo DB, a cadeia de exceptions que será lançada
        /// </summary>
        /// <param name="ex">exception retornada pelo DB</param>
        /// <returns></returns>
        private Exception TratarSqlException(System.Data.SqlClient.SqlException ex)
        {
            Exception[] arr_ex = new Exception[ex.Errors.Count];
            Exception ret_ex = null;

            // Walks the errors from last to first so that each new exception wraps the one built
            // before it as its inner exception. The exception built for error 0 ends up outermost,
            // with the later errors chained inside it in order.
            for (int i = ex.Errors.Count - 1; i >= 0; i--)
            {

                string message = ex.Errors[i].Message;

                string stackTrace = string.Format("At {0}, Line {1}, On {2}:{3}",
                    ex.Errors[i].Procedure,
                    ex.Errors[i].LineNumber + 4,
                    ex.Errors[i].Server,
                    _cnn.Database
                );

                // Errors numbered below 50000 become GoException, and so do class 11 or state 255.
                // Any other error from 50000 up becomes GoExceptionOperacional. The test reads
                // Number, Class and State from the SqlException itself, not from the individual
                // error.
                if (ex.Number < 50000 || ex.Class == 11 || ex.State == 255)
                    arr_ex[i] = new GoException(message, ret_ex, stackTrace);
                else
                {
                    arr_ex[i] = new GoExceptionOperacional(message, ret_ex, stackTrace);
                    //Se o erro faz com que o erro aconteça somente no final da transação avisa o usuário mostrando a mensagem de aviso na aplicação
                    ((GoExceptionOperacional)arr_ex[i]).ShowConfirm = ex.Errors[i].Class == 18 ? true : false;
                }

                // Number, Class and State are copied into every exception in the chain, so a
                // caller can branch on them without the SqlException.
                arr_ex[i].Data.Add("Number", ex.Number);
                arr_ex[i].Data.Add("Class", ex.Class);
                arr_ex[i].Data.Add("State", ex.State);

                ret_ex = arr_ex[i];
            }

            // return the first exception of the stack trace
            return ret_ex ?? ex;

        }
        #endregion
    }
}
