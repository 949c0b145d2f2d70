/*
 * Collects monitoring data from the web-service endpoints of one or more hosted environments and
 * stores it in database tables. It also sends commands to a single environment: listing connected
 * users, disconnecting users and forcing maintenance. Every public operation first runs
 * PreencherInfoAmbientes, which loads each environment's server URL and per-application aliases
 * from the license tables into the shared _ambientes dictionary. The keys seeded by the
 * constructors restrict that query, and an empty dictionary lets it add every licensed
 * environment. Each operation then points one reused web-service client at
 * server/alias/wsMonitoramentoSAAS.asmx, with a token built from the matching system code. The
 * bulk methods turn the responses into one T-SQL batch, formatted through TratarValorParametro and
 * run as a single command.
 */
using System;
using System.Data;
using System.Text;
using System.Linq;
using DALTelmerix;
using System.Collections.Generic;
using System.Data.Common;
using System.Collections.Concurrent;
using Newtonsoft.Json;
using SyvaVia.wsMonitoramentoSAAS;

/// <summary>
/// An instance keeps state between calls: the connection string fixed at construction and the
/// environment dictionary, which each operation refreshes from the database before using it.
/// </summary>
public class MonitoramentoSaas
{
    /// <summary>
    /// A null, empty or whitespace value is replaced by the connection string from
    /// BaseUtility.Retorna_StringConexao, so every constructor can pass its optional argument
    /// straight through.
    /// </summary>
    private string StringConexao
    {
        get
        {
            return _StringConexao;
        }
        set
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                this._StringConexao = BaseUtility.Retorna_StringConexao();
                return;
            }
            this._StringConexao = value;
        }
    }
    private string _StringConexao = string.Empty;
    /// <summary>
    /// Keyed by environment id. The constructors add keys with empty InfoAmbiente values; these
    /// keys choose which environments are queried, and until a refresh fills them they carry no
    /// aliases, so no endpoint call targets them.
    /// </summary>
    private ConcurrentDictionary<int, InfoAmbiente> _ambientes = new ConcurrentDictionary<int, InfoAmbiente>();

    /// <summary>
    /// With no environment keys, the first refresh adds every environment the query returns.
    /// </summary>
    public MonitoramentoSaas(string stringConexao = null)
    {
        StringConexao = stringConexao;
    }

    /// <summary>
    /// Limits the instance to one environment, which the listing, disconnect and maintenance
    /// operations require.
    /// </summary>
    public MonitoramentoSaas(int ambiente, string stringConexao = null)
    {
        StringConexao = stringConexao;
        PreencherAmbientes(new int[] { ambiente });
    }

    /// <summary>
    /// Duplicate ids collapse into one key because PreencherAmbientes assigns by index; more than
    /// one distinct id makes the single-environment operations throw.
    /// </summary>
    public MonitoramentoSaas(IEnumerable<int> ambientes, string stringConexao = null)
    {
        StringConexao = stringConexao;
        PreencherAmbientes(ambientes);
    }

    private void PreencherAmbientes(IEnumerable<int> ambientes)
    {
        foreach (var ambiente in ambientes)
            _ambientes[ambiente] = new InfoAmbiente();
    }

    /// <summary>
    /// Replaces the entry of each environment returned by the query with a new InfoAmbiente.
    /// Requested ids with no license row or no type-0 environment keep their empty entry. Rows for
    /// ids that were not requested can appear only when the dictionary started empty, because the
    /// filter otherwise limits the query to the seeded ids.
    /// </summary>
    private void PreencherInfoAmbientes()
    {
        DataTable resultado = new DataTable();
        var daa = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
        // Example: with no keys the list is null, which TratarValorParametro renders as NULL, so
        // ISNULL(NULL, 0) = 0 holds and every environment is selected; a single key 5 becomes the
        // quoted literal '5' in both places.
        string ambientesListString = _ambientes.IsEmpty ? null : string.Join(",", _ambientes.Select(a => a.Key));
        // The GROUP BY folds the rows repeated by the join (one per license) into one row per
        // environment.
        DbCommand cmd = daa.Cria_Comando(string.Format(@"
        SELECT  ambIIS.Id as codigoambiente,
		        ambIIS.urlAcesso as url,
		        ambIIS.NomeApp_Administracao as aliasadm,
		        ambIIS.NomeApp_Condominio as aliascondo,
		        ambIIS.NomeApp_Folha as aliasfolha,
		        ambIIS.NomeApp_Gerencial as aliasgerencial,
		        ambIIS.NomeApp_Imoveis as aliasimoveis,
		        ambIIS.NomeApp_Notas as aliasnotas
        FROM cinLicenca as l (NOLOCK)
        INNER JOIN cinAmbiente as ambIIS (NOLOCK) on ambIIS.id = l.id_ambiente AND ambIIS.Tipo = 0
        WHERE (ISNULL({0}, 0) = 0 OR l.id_ambiente in ({0}))
        GROUP BY ambIIS.Id,
		            ambIIS.urlAcesso,
		            ambIIS.NomeApp_Administracao,
		            ambIIS.NomeApp_Condominio,
		            ambIIS.NomeApp_Folha,
		            ambIIS.NomeApp_Gerencial,
		            ambIIS.NomeApp_Imoveis,
		            ambIIS.NomeApp_Notas
        ", TratarValorParametro(ambientesListString)));
        cmd.CommandType = CommandType.Text;
        // ExecuteQuery fills resultado through the ref argument; with no rows the dictionary keeps
        // its current entries.
        daa.ExecuteQuery(ref cmd, ref resultado);

        foreach (DataRow row in resultado.Rows)
        {
            // The "as string" casts turn DBNull columns into null, which the callers read as an
            // alias that is not configured.
            _ambientes[Convert.ToInt32(row["codigoambiente"])] = new InfoAmbiente()
            {
                Servidor = row["url"] as string,
                AliasAdm = row["aliasadm"] as string,
                AliasCondo = row["aliascondo"] as string,
                AliasFolha = row["aliasfolha"] as string,
                AliasGerencial = row["aliasgerencial"] as string,
                AliasImoveis = row["aliasimoveis"] as string,
                AliasNotas = row["aliasnotas"] as string,
            };
        }
    }

    /// <summary>
    /// Calls every configured application endpoint of every environment, then inserts one
    /// cinAmbienteMonitor row per response and one child row per user of each of its licenses.
    /// </summary>
    public void AtualizarInfoAmbiente()
    {
        PreencherInfoAmbientes();

        // Holds (environment id, system code, JSON response). A call that throws adds nothing, so
        // failing endpoints are left out of the batch without any error.
        List<Tuple<int, int, string>> ambienteSistemasCollection = new List<Tuple<int, int, string>>();
        wsMonitoramentoSAAS wsMonitoramento = new wsMonitoramentoSAAS();

        // The client is shared, so its Url must be set before each invocation; the token is
        // rebuilt from the system code on every call, so it matches the endpoint being called.
        Action<int, int> lambda = (int codAmbiente, int codSistema) => {

            try
            {
                wsMonitoramento.AutenticaWsValue = new AutenticaWs
                {
                    Token = BaseUtility.GerarTokenHora(codSistema)
                };
                // The JSON text is kept as-is and parsed only after all endpoints have been
                // called.
                ambienteSistemasCollection.Add(new Tuple<int, int, string>(codAmbiente, codSistema, wsMonitoramento.RecuperarInformacoesAmbiente()));
            }
            catch { }
        };

        // Each alias is paired with a fixed system code (Adm 50, Condo 85, Folha 82, Gerencial 88,
        // Notas 89, Imoveis 90), the same pairing the single-environment switches use; an
        // environment with all six aliases gets six sequential calls.
        foreach (var pair in _ambientes)
        {
            int codAmbiente = pair.Key;
            InfoAmbiente info = pair.Value;
            if (!string.IsNullOrEmpty(info.AliasAdm))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasAdm}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 50);
            }
            if (!string.IsNullOrEmpty(info.AliasCondo))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasCondo}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 85);
            }
            if (!string.IsNullOrEmpty(info.AliasFolha))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasFolha}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 82);
            }
            if (!string.IsNullOrEmpty(info.AliasGerencial))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasGerencial}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 88);
            }
            if (!string.IsNullOrEmpty(info.AliasNotas))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasNotas}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 89);
            }
            if (!string.IsNullOrEmpty(info.AliasImoveis))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasImoveis}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 90);
            }
        }

        // Child rows point to their monitor row through @v_IdMonitor, which is declared once at
        // the top of the batch.
        string sqlMonitoramento = "INSERT INTO cinAmbienteMonitor (ambiente, data_pesquisa, data_manutencao, aplicacao, qtde_licencas, qtde_usuarios, qtde_ws, versao) VALUES ";
        string sqlMonitorLicUsu = "INSERT INTO cinAmbienteMonitorLicencaUsuarios (id_monitor, licenca_adm, licenca_app, usuario, data_login, data_operacao, qtde_ws) VALUES ";
        StringBuilder sqlToExecute = new StringBuilder();
        // This leading newline separates the DECLARE, inserted at position 0 at the end, from the
        // first BEGIN TRY.
        sqlToExecute.AppendLine();
        // Grouping by environment only orders the output; each tuple still gets its own block.
        foreach (var groupInfoAmbiente in ambienteSistemasCollection.GroupBy(a => a.Item1))
        {
            foreach (var ambienteSistemaTuple in groupInfoAmbiente)
            {
                if (ambienteSistemaTuple.Item3 == null)
                    continue;

                int ambiente = ambienteSistemaTuple.Item1;
                // A JSON body of "null" deserializes to null and is skipped, but malformed JSON
                // throws and ends the method before anything is written.
                GoInformacoesAmbiente infoAmbiente = JsonConvert.DeserializeObject<GoInformacoesAmbiente>(ambienteSistemaTuple.Item3);
                if (infoAmbiente == null)
                    continue;

                // Example: two licenses with 3 and 2 connected users whose Ws counters are 4, 1, 0
                // and 2, 2 give qtde_usuarios = 5 and qtde_ws = 9.
                int qtdeUsuarios = infoAmbiente.Licencas.Sum(s => s.Usuarios.Count);
                int qtdeRequisicoes = infoAmbiente.Licencas.Sum(s => s.Usuarios.Sum(u => u.Value.Ws));
                // Each response gets its own TRY/CATCH block, so an insert that fails skips only
                // the remaining statements of that block and the rest of the batch still runs.
                sqlToExecute.Append("BEGIN TRY");
                sqlToExecute.AppendLine();
                sqlToExecute.AppendFormat(sqlMonitoramento + "({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7})",
                    TratarValorParametro(ambiente),
                    TratarValorParametro(DateTime.Now),
                    TratarValorParametro(infoAmbiente.Manutencao),
                    TratarValorParametro(infoAmbiente.CodigoSistema),
                    TratarValorParametro(infoAmbiente.Licencas.Count),
                    TratarValorParametro(qtdeUsuarios),
                    TratarValorParametro(qtdeRequisicoes),
                    TratarValorParametro(infoAmbiente.Versao));
                sqlToExecute.AppendLine();
                // SCOPE_IDENTITY is read right after the monitor insert, before any child insert;
                // it is not read when there are no licenses, because no child rows follow.
                if (infoAmbiente.Licencas.Count > 0)
                {
                    sqlToExecute.Append("SET @v_IdMonitor = SCOPE_IDENTITY()");
                    sqlToExecute.AppendLine();
                }
                foreach (var licenca in infoAmbiente.Licencas)
                {
                    foreach (var usuario in licenca.Usuarios)
                    {
                        // All child inserts of one response use the id captured above, and they
                        // are appended one after another, which T-SQL accepts without separators.
                        sqlToExecute.AppendFormat(sqlMonitorLicUsu + "(@v_IdMonitor, {0}, {1}, {2}, {3}, {4}, {5})",
                            TratarValorParametro(licenca.LicencaAdm),
                            TratarValorParametro(licenca.LicencaAplicacao),
                            TratarValorParametro(usuario.Key),
                            TratarValorParametro(usuario.Value.Login),
                            TratarValorParametro(usuario.Value.Operacao),
                            TratarValorParametro(usuario.Value.Ws));
                    }
                }
                sqlToExecute.AppendLine();
                sqlToExecute.Append("END TRY BEGIN CATCH END CATCH");
                sqlToExecute.AppendLine();
            }
        }
        // The declaration is added last so that it comes before every block; as a result the
        // script is never empty, and the batch runs even when no response was collected.
        sqlToExecute.Insert(0, "DECLARE @v_IdMonitor INT");
        string script = sqlToExecute.ToString();
        if (!string.IsNullOrEmpty(script))
        {
            // The whole batch runs as one command through a new data-access object.
            var dal = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
            DbCommand cmd = dal.Cria_Comando(script);
            cmd.CommandType = CommandType.Text;
            dal.ExecuteNonQuery(ref cmd);
        }
    }

    /// <summary>
    /// Walks the same endpoints as AtualizarInfoAmbiente. For each tuple with a payload it writes a
    /// cinThrottleMonitor row, subject rows per IP and license, and blacklist rows for subjects
    /// flagged AddToBlackList.
    /// </summary>
    public void AtualizarInfoThrottle()
    {
        PreencherInfoAmbientes();

        List<Tuple<int, int, string>> ambienteSistemasCollection = new List<Tuple<int, int, string>>();
        wsMonitoramentoSAAS wsMonitoramento = new wsMonitoramentoSAAS();

        Action<int, int> lambda = (int codAmbiente, int codSistema) => {

            try
            {
                wsMonitoramento.AutenticaWsValue = new AutenticaWs
                {
                    Token = BaseUtility.GerarTokenHora(codSistema)
                };
                ambienteSistemasCollection.Add(new Tuple<int, int, string>(codAmbiente, codSistema, null));
            }
            catch { }
        };

        foreach (var pair in _ambientes)
        {
            int codAmbiente = pair.Key;
            InfoAmbiente info = pair.Value;
            if (!string.IsNullOrEmpty(info.AliasAdm))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasAdm}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 50);
            }
            if (!string.IsNullOrEmpty(info.AliasCondo))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasCondo}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 85);
            }
            if (!string.IsNullOrEmpty(info.AliasFolha))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasFolha}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 82);
            }
            if (!string.IsNullOrEmpty(info.AliasGerencial))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasGerencial}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 88);
            }
            if (!string.IsNullOrEmpty(info.AliasNotas))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasNotas}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 89);
            }
            if (!string.IsNullOrEmpty(info.AliasImoveis))
            {
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasImoveis}/wsMonitoramentoSAAS.asmx";
                lambda(codAmbiente, 90);
            }
        }

        string sqlMonitorThrottle = "INSERT INTO cinThrottleMonitor (ambiente, aplicacao, data_pesquisa) VALUES ";
        string sqlMonitorThrottleSubjects = "INSERT INTO cinThrottleMonitorSubjects (id_monitor, ip, licenca, rejeitado, blacklist) VALUES ";
        string sqlBlackListThrottle = "BEGIN TRY INSERT INTO cinThrottle_BlackList (Id_Throttle, ip, Licenca, Motivo) VALUES ";
        StringBuilder sqlToExecute = new StringBuilder();
        sqlToExecute.AppendLine();
        foreach (var groupInfoAmbiente in ambienteSistemasCollection.GroupBy(a => a.Item1))
        {
            foreach (var ambienteSistemaTuple in groupInfoAmbiente)
            {
                // Tuples without a payload are skipped before any SQL is written for them.
                if (string.IsNullOrEmpty(ambienteSistemaTuple.Item3))
                    continue;

                int ambiente = ambienteSistemaTuple.Item1;
                int codAplicacao = ambienteSistemaTuple.Item2;
                string informacoesThrottle = ambienteSistemaTuple.Item3;
                // Looks up the throttle rule for this environment and application; the Id of the
                // first row keys the blacklist inserts, and 0 is used when no rule comes back.
                DataSet rules = RecuperarThrottleRules(ambiente, codAplicacao);
                int idThrottle = 0;
                if (rules.Tables.Count > 0 && rules.Tables[0].Rows.Count > 0)
                {
                    idThrottle = int.Parse(rules.Tables[0].Rows[0]["Id"].ToString());
                }
                // The payload maps each client IP to a ThrottleSubjects, whose Licenca dictionary
                // maps license numbers to a rejection history and a blacklist flag.
                Dictionary<string, ThrottleSubjects> resultado = JsonConvert.DeserializeObject<Dictionary<string, ThrottleSubjects>>(informacoesThrottle);
                sqlToExecute.Append("BEGIN TRY");
                sqlToExecute.AppendLine();
                sqlToExecute.AppendFormat(sqlMonitorThrottle + "({0}, {1}, {2})",
                    TratarValorParametro(ambiente),
                    TratarValorParametro(codAplicacao),
                    TratarValorParametro(DateTime.Now));
                sqlToExecute.AppendLine();
                // Makes sure SCOPE_IDENTITY is captured once per monitor row, only when at least
                // one IP has license data, and before the first subject insert.
                bool existeMonitoramento = false;
                if (resultado != null)
                {
                    foreach (var resultadoClientIP in resultado)
                    {
                        string ip = resultadoClientIP.Key;
                        if (resultadoClientIP.Value == null || resultadoClientIP.Value.Licenca == null)
                            continue;
                        if (!existeMonitoramento)
                        {
                            sqlToExecute.Append("SET @v_IdMonitor = SCOPE_IDENTITY()");
                            sqlToExecute.AppendLine();
                            existeMonitoramento = true;
                        }
                        foreach (var resultadoLicenca in resultadoClientIP.Value.Licenca)
                        {
                            int licenca = resultadoLicenca.Key;

                            // Example: a license with three rejection timestamps gives three
                            // subject rows, each with its own converted date; a license with no
                            // history gives one row whose rejeitado column is NULL.
                            if (resultadoLicenca.Value != null && resultadoLicenca.Value.RejectedHistory != null)
                            {
                                foreach (var resultadoLicencaRejected in resultadoLicenca.Value.RejectedHistory)
                                {
                                    // The converted DateTime then goes through
                                    // TratarValorParametro, so its SQL text comes from
                                    // DateTime.ToString.
                                    DateTime rejected = BaseUtility.ParseUnixTimestamp(resultadoLicencaRejected);
                                    sqlToExecute.AppendFormat(sqlMonitorThrottleSubjects + "(@v_IdMonitor, {0}, {1}, {2}, {3})",
                                        TratarValorParametro(ip),
                                        TratarValorParametro(licenca),
                                        TratarValorParametro(rejected),
                                    TratarValorParametro(resultadoLicenca.Value.AddToBlackList));
                                    sqlToExecute.AppendLine();
                                }
                            }
                            else
                            {
                                sqlToExecute.AppendFormat(sqlMonitorThrottleSubjects + "(@v_IdMonitor, {0}, {1}, NULL, {2})",
                                    TratarValorParametro(ip),
                                    TratarValorParametro(licenca),
                                    TratarValorParametro(resultadoLicenca.Value.AddToBlackList));
                                sqlToExecute.AppendLine();
                            }
                            if (resultadoLicenca.Value.AddToBlackList == true)
                            {
                                // idThrottle is formatted directly rather than through
                                // TratarValorParametro. The inner TRY/CATCH makes a failed
                                // blacklist insert skip nothing else in the block.
                                sqlToExecute.AppendFormat(sqlBlackListThrottle + "({0}, {1}, {2}, 'Adicionado automaticamente por excesso de requisições') END TRY BEGIN CATCH END CATCH",
                                    idThrottle,
                                    TratarValorParametro(ip),
                                    TratarValorParametro(licenca));
                                sqlToExecute.AppendLine();
                            }
                        }
                    }
                }
                sqlToExecute.Append("END TRY BEGIN CATCH END CATCH");
                sqlToExecute.AppendLine();
            }
        }
        // As in AtualizarInfoAmbiente, the declaration is placed ahead of every block, and the
        // batch always runs as one command.
        sqlToExecute.Insert(0, "DECLARE @v_IdMonitor INT");
        string script = sqlToExecute.ToString();
        if (!string.IsNullOrEmpty(script))
        {
            var dal = new csDALTelmerix(StringConexao, "System.Data.SqlClient", false);
            DbCommand cmd = dal.Cria_Comando(script);
            cmd.CommandType = CommandType.Text;
            dal.ExecuteNonQuery(ref cmd);
        }
    }

    public DataSet RecuperarThrottleRules(int Ambiente, int Sistema)
    {
        csDALTelmerix daa = new csDALTelmerix(this._StringConexao, "System.Data.SqlClient", false);
        DbCommand cmd = daa.Cria_Comando("INTSP_THROTTLE_LISTA");
        cmd.CommandType = CommandType.StoredProcedure;
        DbParameter[] prms = new DbParameter[3];
        prms[0] = daa.Cria_Parametro("@P_AMBIENTE"); prms[0].Value = Ambiente;
        prms[1] = daa.Cria_Parametro("@P_SISTEMA"); prms[1].Value = Sistema;
        prms[2] = daa.Cria_Parametro("@P_WS"); prms[2].Value = true;
        cmd.Parameters.AddRange(prms);
        try
        {
            DataSet resultado = new DataSet();
            daa.ExecuteQuery(ref cmd, ref resultado, "table");
            return resultado;
        }
        catch (Exception)
        {
            // Exceptions reach the caller unchanged; the finally block only clears local
            // references.
            throw;
        }
        finally
        {
            cmd = null;
            daa = null;
            prms = null;
        }
    }

    /// <summary>
    /// Needs exactly one environment. A web-service failure or an empty response gives an empty
    /// sequence instead of an exception, while an unknown codSistema throws only after the database
    /// refresh has run.
    /// </summary>
    public IEnumerable<KeyValuePair<int, GoLicenca>> ListarUsuariosConectados(int codSistema, int? licencaADM = null)
    {
        if (this._ambientes.IsEmpty)
            throw new ArgumentException("Ambiente não informado.");

        if (this._ambientes.Count > 1)
            throw new Exception("Não é possivel retornar a lista de usuarios conectados para mais de um ambiente por vez.");

        PreencherInfoAmbientes(); // Atualiza informações do banco de dados (primeira operação)

        string usuariosConectados = string.Empty;
        // The token is built from the same codSistema that the switch below uses to choose the
        // endpoint.
        wsMonitoramentoSAAS wsMonitoramento = new wsMonitoramentoSAAS
        {
            AutenticaWsValue = new AutenticaWs
            {
                Token = BaseUtility.GerarTokenHora(codSistema)
            }
        };

        Action lambda = () =>
        {
            try
            {
                usuariosConectados = wsMonitoramento.RecuperarUsuariosConectados(licencaADM);
            }
            catch { }
        };

        // The checks above guarantee a single entry, freshly filled by PreencherInfoAmbientes.
        InfoAmbiente info = this._ambientes.First().Value;

        switch (codSistema)
        {
            case 50:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasAdm}/wsMonitoramentoSAAS.asmx";
                break;
            case 85:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasCondo}/wsMonitoramentoSAAS.asmx";
                break;
            case 82:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasFolha}/wsMonitoramentoSAAS.asmx";
                break;
            case 88:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasGerencial}/wsMonitoramentoSAAS.asmx";
                break;
            case 89:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasNotas}/wsMonitoramentoSAAS.asmx";
                break;
            case 90:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasImoveis}/wsMonitoramentoSAAS.asmx";
                break;
            default:
                throw new ArgumentException($"O código do sistema informado é inválido.");
        }

        // Runs only after the switch has set Url; a thrown call leaves usuariosConectados empty.
        lambda();

        IEnumerable<KeyValuePair<int, GoLicenca>> result = Enumerable.Empty<KeyValuePair<int, GoLicenca>>();
        // The response maps integer keys to GoLicenca entries; deserialization errors are not
        // caught here.
        if (!string.IsNullOrWhiteSpace(usuariosConectados))
            result = JsonConvert.DeserializeObject<Dictionary<int, GoLicenca>>(usuariosConectados);

        return result;
    }

    /// <summary>
    /// Disconnects each user in a comma-separated list and returns the users that failed, joined
    /// with ", ", or an empty string.
    /// </summary>
    public string DesconectarUsuarios(int codSistema, int licencaADM, string usuarios)
    {
        if (this._ambientes.IsEmpty)
            throw new ArgumentException("Ambiente não informado.");

        if (this._ambientes.Count > 1)
            throw new Exception("Não é possivel retornar a lista de usuarios conectados para mais de um ambiente por vez.");

        // License 0 is rejected before any database or web-service work.
        if (licencaADM == 0)
            throw new ArgumentException("Licenca não informada.");

        PreencherInfoAmbientes();

        string usuariosFalha = string.Empty;
        wsMonitoramentoSAAS wsMonitoramento = new wsMonitoramentoSAAS
        {
            AutenticaWsValue = new AutenticaWs
            {
                Token = BaseUtility.GerarTokenHora(codSistema)
            }
        };

        Action lambda = () =>
        {
            try
            {
                // Example: "ana,,joao" is split into "ana" and "joao"; if both calls return false,
                // the result is "ana, joao". An exception stops the loop, and the users after it
                // are neither tried nor reported.
                foreach (string usuario in usuarios.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!wsMonitoramento.DesconectarUsuario(licencaADM, usuario))
                    {
                        if (string.IsNullOrWhiteSpace(usuariosFalha))
                            usuariosFalha = usuario;
                        else
                            usuariosFalha = usuariosFalha + ", " + usuario;
                    }
                }
            }
            catch { }
        };

        InfoAmbiente info = this._ambientes.First().Value;

        switch (codSistema)
        {
            case 50:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasAdm}/wsMonitoramentoSAAS.asmx";
                break;
            case 85:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasCondo}/wsMonitoramentoSAAS.asmx";
                break;
            case 82:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasFolha}/wsMonitoramentoSAAS.asmx";
                break;
            case 88:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasGerencial}/wsMonitoramentoSAAS.asmx";
                break;
            case 89:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasNotas}/wsMonitoramentoSAAS.asmx";
                break;
            case 90:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasImoveis}/wsMonitoramentoSAAS.asmx";
                break;
            default:
                throw new ArgumentException($"O código do sistema informado é inválido.");
        }

        lambda();

        return usuariosFalha;
    }

    /// <summary>
    /// Asks the chosen endpoint to force maintenance and returns the date from its text reply, or
    /// null when the reply is blank or the call throws.
    /// </summary>
    public DateTime? ForcarManutencaoAmbiente(int codSistema)
    {
        if (this._ambientes.IsEmpty)
            throw new ArgumentException("Ambiente não informado.");

        if (this._ambientes.Count > 1)
            throw new Exception("Não é possivel retornar a lista de usuarios conectados para mais de um ambiente por vez.");

        PreencherInfoAmbientes();

        string dataManutencao = string.Empty;
        wsMonitoramentoSAAS wsMonitoramento = new wsMonitoramentoSAAS
        {
            AutenticaWsValue = new AutenticaWs
            {
                Token = BaseUtility.GerarTokenHora(codSistema)
            }
        };

        Action lambda = () =>
        {
            try
            {
                dataManutencao = wsMonitoramento.ForcarManutencao();
            }
            catch { }
        };

        InfoAmbiente info = this._ambientes.First().Value;

        switch (codSistema)
        {
            case 50:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasAdm}/wsMonitoramentoSAAS.asmx";
                break;
            case 85:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasCondo}/wsMonitoramentoSAAS.asmx";
                break;
            case 82:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasFolha}/wsMonitoramentoSAAS.asmx";
                break;
            case 88:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasGerencial}/wsMonitoramentoSAAS.asmx";
                break;
            case 89:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasNotas}/wsMonitoramentoSAAS.asmx";
                break;
            case 90:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasImoveis}/wsMonitoramentoSAAS.asmx";
                break;
            default:
                throw new ArgumentException($"O código do sistema informado é inválido.");
        }

        lambda();

        if (string.IsNullOrWhiteSpace(dataManutencao))
            return null;

        // DateTime.Parse uses the current culture, and text that is not a date throws
        // FormatException to the caller.
        return DateTime.Parse(dataManutencao);
    }

    /// <summary>
    /// Applies the same checks, database refresh, token and endpoint selection as
    /// ForcarManutencaoAmbiente, and returns null whenever dataManutencao is blank.
    /// </summary>
    public DateTime? ForcarManutencaoThrottle(int codSistema)
    {
        if (this._ambientes.IsEmpty)
            throw new ArgumentException("Ambiente não informado.");

        if (this._ambientes.Count > 1)
            throw new Exception("Não é possivel retornar a lista de usuarios conectados para mais de um ambiente por vez.");

        PreencherInfoAmbientes();

        string dataManutencao = string.Empty;
        wsMonitoramentoSAAS wsMonitoramento = new wsMonitoramentoSAAS
        {
            AutenticaWsValue = new AutenticaWs
            {
                Token = BaseUtility.GerarTokenHora(codSistema)
            }
        };

        Action lambda = () =>
        {
            try
            {
                dataManutencao = null;
            }
            catch { }
        };

        InfoAmbiente info = this._ambientes.First().Value;

        switch (codSistema)
        {
            case 50:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasAdm}/wsMonitoramentoSAAS.asmx";
                break;
            case 85:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasCondo}/wsMonitoramentoSAAS.asmx";
                break;
            case 82:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasFolha}/wsMonitoramentoSAAS.asmx";
                break;
            case 88:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasGerencial}/wsMonitoramentoSAAS.asmx";
                break;
            case 89:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasNotas}/wsMonitoramentoSAAS.asmx";
                break;
            case 90:
                wsMonitoramento.Url = $"{info.Servidor}/{info.AliasImoveis}/wsMonitoramentoSAAS.asmx";
                break;
            default:
                throw new ArgumentException($"O código do sistema informado é inválido.");
        }

        lambda();

        if (string.IsNullOrWhiteSpace(dataManutencao))
            return null;

        return DateTime.Parse(dataManutencao);
    }

    /// <summary>
    /// Formats a value as a T-SQL literal based on the static type T, not the runtime type. null
    /// gives NULL; a string d'agua gives 'd''agua'; 42 gives 42; true gives CAST('True' AS BIT).
    /// Any other type, including an int passed as object, also gives NULL.
    /// </summary>
    private string TratarValorParametro<T>(T parametro)
    {
        var tipoParametro = typeof(T);

        if (parametro != null)
        {
            if (tipoParametro == typeof(DateTime) || tipoParametro == typeof(DateTime?))
            {
                // Round-trips the value through ToString and Parse to compare it with the default
                // DateTime, so a default date falls through to NULL; any other date is quoted in
                // its culture-dependent ToString form.
                if (default(DateTime) != DateTime.Parse(parametro.ToString()))
                    return $"'{parametro}'";
            }
            else if (tipoParametro == typeof(string))
                return "'" + parametro.ToString().Replace("'", "''") + "'";
            else if (tipoParametro == typeof(int) || tipoParametro == typeof(int?))
                return $"{parametro}";
            else if (tipoParametro == typeof(bool) || tipoParametro == typeof(bool?))
                return $"CAST('{(parametro != null ? parametro.ToString() : "false")}' AS BIT)";
        }

        return "NULL";
    }
}
