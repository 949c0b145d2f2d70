/*
 * Connects the application to a remote HTTP service: it sends JSON batches, reads a process's
 * status and history, and approves or rejects a process. It also records each outcome in the
 * sgpacto_acomp table. The service URL and the token, client and service codes are loaded into
 * shared fields when the class is built, before any HTTP call. Listing and printing run a stored
 * procedure and then enrich each sent row with a live status lookup; the printing path feeds that
 * data into a Stimulsoft report. A separate pass forwards approved, unconferred sgpacto_acomp rows
 * to a registry endpoint and then flags them as conferred.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Security;
using System.Web.Script.Serialization;
using DALTelmerix;
using SyvaVia;
using Stimulsoft.Report;
using Stimulsoft.Report.Dictionary;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using ObteRa.Properties;

/// <summary>
/// Holds two kinds of state. Connection and API credentials are used by the HTTP methods, and
/// report filters are used by ListarBoletos and ImprimirBase; each constructor fills only one kind.
/// </summary>
public class IntegracaoPacto
{
    #region "Variaveis do Carregar"

    /// <summary>
    /// Built by ImprimirBase and exposed through Report; it stays null until Imprimir has run.
    /// </summary>
    private Stimulsoft.Report.StiReport _Report;
    private StimulReportProcess oSR;

    /// <summary>
    /// Filled by ControleRegistroPacto, then read by InsereControle and AtualizaTabela; it is reset
    /// to null once that pass ends.
    /// </summary>
    private List<RegistroPactoModel> _oRegPacto;
    /// <summary>
    /// Set by Ambiente from the license read, and copied into every RegistroPactoModel sent to the
    /// registry.
    /// </summary>
    private int _CodigoLicenca;
    /// <summary>
    /// Chooses between credentials read from the database and fixed test values in Parametros_Api,
    /// between two registry URLs in InsereControle, and between the token branches in
    /// ApuracaoTokenTalnevan.
    /// </summary>
    private bool _ambiente_producao;

    /// <summary>
    /// Report filters are set only by the filter constructor and passed unchanged to
    /// ListarBoletosCondo_Pacto; _Classif also picks the report subtitle wording.
    /// </summary>
    protected internal int? _Classif;
    protected internal int? _CondoIni;
    protected internal int? _CondoFin;
    protected internal DateTime _PeriodoIni;
    protected internal DateTime _PeriodoFin;
    protected internal int? _Emissao;
    protected internal int? _Gerente;
    protected internal int? _TipoOcorrencia;
    protected internal int? _Situacao;
    protected internal bool  _SepararPagina;
    protected internal Boolean? _Relatorio;
    protected internal Boolean? _VisualizarEnvioExcluido;
    protected internal string _Usuario;

    #endregion

    #region "Declarações"

    /// <summary>
    /// An empty value makes ListarBoletosCondo_Pacto fall back to
    /// BaseUtility.Retorna_StringConexao.
    /// </summary>
    private string _StringConexao = string.Empty;
    private string _UrlServico = string.Empty;
    /// <summary>
    /// Sent as the api_token header on every call to the service; ApuracaoTokenTalnevan later
    /// replaces it for the registry call.
    /// </summary>
    private string _Token = string.Empty;
    private string _Cod_Cliente = string.Empty;
    private string _Cod_Servico = string.Empty;
     
    #endregion

    #region "Construtores"

    /// <summary>
    /// Uses the default connection string, then loads the API parameters; this throws if any
    /// credential comes back blank.
    /// </summary>
    public IntegracaoPacto()
    {
        _StringConexao = BaseUtility.Retorna_StringConexao();
        Parametros_Api();
    }

    public IntegracaoPacto(string stringConexao)
    {
        _StringConexao = stringConexao;
        Parametros_Api();
    }

    /// <summary>
    /// Returns the service's id_envio for the batch, which is the id that StatusProcesso,
    /// AprovarProcesso and RejeitarProcesso later expect as id_processo.
    /// </summary>
    public int ProcessarEnvio(string json)
    {
        return EnviarRequisicao(json);
    }

    public DataSet StatusProcesso(int id_processo)
    {
        return ConsultarProcesso(id_processo);
    }

    /// <summary>
    /// Sends the remote approval (action 1) first and only then marks the local row with situation
    /// 1; if the remote call throws, the local row is left untouched. Requires an authenticated
    /// Membership user.
    /// </summary>
    public void AprovarProcesso(int id, int id_processo, string justificativa)
    {
        Aprovar_Rejeitar(id_processo, 1, justificativa);
        AtualizaSituacao(id, 1, Membership.GetUser().UserName);
    }

    /// <summary>
    /// Mirrors AprovarProcesso, but sends action 0 to the service and stores situation 2 locally.
    /// </summary>
    public void RejeitarProcesso(int id, int id_processo, string justificativa)
    {
        Aprovar_Rejeitar(id_processo, 0, justificativa);
        AtualizaSituacao(id, 2, Membership.GetUser().UserName);
    }

    public DataSet ListaPendentesEnvio()
    {
        DataSet dsCamposAlterados = new DataSet();
        csDALTelmerix _objGenerico = new csDALTelmerix();
        // The stored procedure takes no parameters; its result sets are loaded under the "tables"
        // name.
        DbCommand cmdCampos = _objGenerico.Cria_Comando("PCTSP_ENVIO_PACTO_PENDENTES");

        cmdCampos.CommandType = CommandType.StoredProcedure;
        try
        {
            _objGenerico.ExecuteQuery(ref cmdCampos, ref dsCamposAlterados, "tables");
            return dsCamposAlterados;
        }
        catch
        {
            throw;
        }
        finally
        {
            dsCamposAlterados.Dispose();
            _objGenerico = null;
            cmdCampos = null;
        }
    }

    #endregion
    
    /// <summary>
    /// Reads license 50 to capture the license code and to decide the environment; the three listed
    /// client codes mark a non-production install.
    /// </summary>
    private void Ambiente()
    {
        Licenca objLicenca = new Licenca(50, _StringConexao);
        objLicenca.LeLicenca();
        this._CodigoLicenca = objLicenca.CodigoLicenca;

        if (objLicenca.CodigoCliente == 9900 || objLicenca.CodigoCliente == 9999 ||
            objLicenca.CodigoCliente == 9985)
        {
            _ambiente_producao = false;
        }
        else
        {
            _ambiente_producao = true;
        }
    }

    /// <summary>
    /// Runs from both credential-loading constructors. The URL comes from configuration when set,
    /// otherwise from a built-in default. Ambiente must run before the production check.
    /// </summary>
    private void Parametros_Api()
    {
        ParamSistema objParam = null;

        try
        {
            // UrlPacto (configuração) aponta o serviço para outro endereço
            _UrlServico = System.Configuration.ConfigurationManager.AppSettings["UrlPacto"] ?? "https://www.sppost.com.br/api/envio/";
            Ambiente();

            if (_ambiente_producao)
            {
                if (!string.IsNullOrWhiteSpace(_StringConexao))
                    objParam = new ParamSistema(_StringConexao);
                else
                    objParam = new ParamSistema();

                // The returned list is flat, with name and value alternating, so the loop below
                // steps by two and reads each value at i + 1.
                ArrayList lstParam = objParam.ListaParametrosValor(0, "'[PCT]TOKEN','[PCT]COD_CLIENTE','[PCT]COD_SERVICO'", 50);

                for (int i = 0; i < lstParam.Count; i += 2)
                {
                    if (lstParam[i].ToString() == "[PCT]TOKEN" && !Convert.IsDBNull(lstParam[i + 1]))
                    {
                        // The stored token may be encrypted or plain; if decryption throws, the
                        // raw value is used as is.
                        try
                        {
                            this._Token = SolvaDex.CryptorEngine.Decrypt(lstParam[i + 1].ToString(), true);
                        }
                        catch
                        {
                            this._Token = lstParam[i + 1].ToString();
                        }
                    }

                    if (lstParam[i].ToString() == "[PCT]COD_CLIENTE" && !Convert.IsDBNull(lstParam[i + 1]))
                    {
                        this._Cod_Cliente = lstParam[i + 1].ToString();
                    }
                    if (lstParam[i].ToString() == "[PCT]COD_SERVICO" && !Convert.IsDBNull(lstParam[i + 1]))
                    {
                        this._Cod_Servico = lstParam[i + 1].ToString();
                    }
                }
            }
            else
            {
                // Outside production, fixed test credentials replace the database lookup.
                _Token = "TOKEN_TESTE_PLACEHOLDER";
                _Cod_Cliente = "COD_CLIENTE_PLACEHOLDER";
                _Cod_Servico = "428";
            }

            // Every credential must be non-blank, so a missing database parameter stops
            // construction here rather than at the first HTTP call.
            if (string.IsNullOrWhiteSpace(_Token) || string.IsNullOrWhiteSpace(_Cod_Cliente) ||
                string.IsNullOrWhiteSpace(_Cod_Servico))
            {
                throw new Exception("Parâmetros da funcionalidade estão incompletos.");
            }

            return;
        }
        catch
        {
            throw;
        }
        finally
        {
            objParam = null;
        }
    }

    /// <summary>
    /// Queries the status endpoint with the process id sent as a header. The result is a DataSet
    /// whose Status table sits at index 0 and whose Historico table sits at index 1; callers read
    /// it by those indexes.
    /// </summary>
    private DataSet ConsultarProcesso(int id_processo)
    {
        DataSet dsRetorno = null;
        ResponseConsulta oResponse;

        try
        {
            using (HttpClient client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("api_token", _Token);
                client.DefaultRequestHeaders.Add("cod_cliente", _Cod_Cliente);
                client.DefaultRequestHeaders.Add("id_envio", id_processo.ToString());

                var request = new HttpRequestMessage(HttpMethod.Get, _UrlServico + "status.asp");
                // Blocks on the asynchronous send so the method stays synchronous for its callers.
                HttpResponseMessage response = client.SendAsync(request).Result;

                if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK &&
                    response.Content != null)
                {
                     oResponse = new JavaScriptSerializer().Deserialize<ResponseConsulta>(response.Content.ReadAsStringAsync().Result);
                    // The HTTP status and the JSON status_code are checked separately. A 200
                    // response can still carry an error, which is raised as GoExceptionOperacional
                    // with the process description.
                    if (oResponse.status_code == 200)
                    {
                        this.DefineTabelasConsulta(ref dsRetorno);

                        string link_modelo = string.Empty;
                        string tipo_arq_modelo = string.Empty;
                        byte[] arquivo_modelo = null;
                        string processo_status_description = oResponse.process_status_description;

                        if (oResponse.lots != null && oResponse.lots.Count > 0)
                        {
                            // When lots are present, only the first lot is used, and its
                            // description replaces the top-level one.
                            processo_status_description = oResponse.lots[0].process_status_description;
                            link_modelo = oResponse.lots[0].link_modelo;

                            if (oResponse.lots[0].base64 != null)
                            {
                                if (oResponse.lots[0].base64.type != null)
                                    tipo_arq_modelo = oResponse.lots[0].base64.type;
                                if (oResponse.lots[0].base64.content != null)
                                    arquivo_modelo = Convert.FromBase64String(oResponse.lots[0].base64.content);
                            }

                            if (oResponse.lots[0].history != null && oResponse.lots[0].history.Count > 0)
                            {
                                foreach (History qhist in oResponse.lots[0].history)
                                {
                                    // Each history entry becomes a Historico row;
                                    // process_date_time is parsed with the current culture, and a
                                    // format it cannot read throws out of the whole lookup.
                                    dsRetorno.Tables["Historico"].Rows.Add(new object[]
                                    {
                                        qhist.process_id, qhist.process_description, DateTime.Parse(qhist.process_date_time)
                                    });
                                }
                            }
                        }

                        // Exactly one Status row is written per successful lookup. The values are
                        // given in the column order set by DefineTabelasConsulta, so the two must
                        // stay aligned.
                        dsRetorno.Tables["Status"].Rows.Add(new object[]
                        {
                            oResponse.process_status_code, processo_status_description, DateTime.Parse(oResponse.process_status_date),
                            link_modelo, tipo_arq_modelo, arquivo_modelo
                        });

                        return dsRetorno;

                    }
                    else
                    {
                        throw new GoExceptionOperacional(oResponse.process_status_description);
                    }
                }

                // Reached only when the HTTP status is not OK or there is no content; the message
                // is the text of the request that was sent.
                throw new Exception(response.RequestMessage.ToString());
            }
        }
        catch
        {
            throw;
        }
        finally
        {
            if (dsRetorno != null)
                dsRetorno.Dispose();
            oResponse = null;
        }
    }

    /// <summary>
    /// Replaces the caller's reference with a new DataSet. Status is added first and Historico
    /// second, which fixes their indexes at 0 and 1.
    /// </summary>
    private void DefineTabelasConsulta(ref DataSet oDs)
    {
        oDs = new DataSet();
        
        oDs.Tables.Add(new System.Data.DataTable("Status"));
        oDs.Tables.Add(new System.Data.DataTable("Historico"));

        oDs.Tables["Status"].Columns.Add("cod_status", typeof(int));
        oDs.Tables["Status"].Columns.Add("desc_status", typeof(string));
        oDs.Tables["Status"].Columns.Add("data_status", typeof(DateTime));
        oDs.Tables["Status"].Columns.Add("pdf_url", typeof(string));
        oDs.Tables["Status"].Columns.Add("tipo_arq_modelo", typeof(string));
        oDs.Tables["Status"].Columns.Add("arquivo_modelo", typeof(byte[]));

        oDs.Tables["Historico"].Columns.Add("codigo", typeof(int));
        oDs.Tables["Historico"].Columns.Add("descricao", typeof(string));
        oDs.Tables["Historico"].Columns.Add("data", typeof(DateTime));
    }

    /// <summary>
    /// Posts the JSON batch with the service code header. It returns the id_envio from the reply,
    /// or throws in the same two ways as ConsultarProcesso.
    /// </summary>
    private int EnviarRequisicao(string json)
    {
        using (HttpClient client = new HttpClient())
        {
            client.DefaultRequestHeaders.Add("api_token", _Token);
            client.DefaultRequestHeaders.Add("cod_cliente", _Cod_Cliente);
            client.DefaultRequestHeaders.Add("cod_servico", _Cod_Servico);

            StringContent queryString = new StringContent(json, Encoding.UTF8, "application/json");
            var request = new HttpRequestMessage(HttpMethod.Post, _UrlServico + "send.asp") { Content = queryString };

            HttpResponseMessage response = client.SendAsync(request).Result;

            if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK &&
                response.Content != null)
            {
                ResponseEnvio oResponse =
                    new JavaScriptSerializer().Deserialize<ResponseEnvio>(response.Content.ReadAsStringAsync().Result);
                if (oResponse.status_code == 200)
                {
                    return oResponse.id_envio;
                }
                else
                {
                    throw new GoExceptionOperacional(oResponse.message);
                }
            }

            throw new Exception(response.RequestMessage.ToString());
        }

    }

    private void Aprovar_Rejeitar(int id_processo, int operacao, string justificativa)
    {

        // Builds the body with Json.NET: id_envio is the process, action is 1 to approve or 0 to
        // reject, and message is the justification.
        dynamic oRequest = new JObject
        {
            ["id_envio"] = id_processo,
            ["action"] = operacao,
            ["message"] = justificativa
        };        

        using (HttpClient client = new HttpClient())
        {
            client.DefaultRequestHeaders.Add("api_token", _Token);
            client.DefaultRequestHeaders.Add("cod_cliente", _Cod_Cliente);

            StringContent queryString = new StringContent(JsonConvert.SerializeObject(oRequest),Encoding.UTF8, "application/json");
            var request = new HttpRequestMessage(HttpMethod.Post, _UrlServico + "approve_reject.asp")
            {
                Content = queryString
            };

            HttpResponseMessage response = client.SendAsync(request).Result;

            if (response != null && response.StatusCode == System.Net.HttpStatusCode.OK &&
                response.Content != null)
            {
                Response oResponse =
                    new JavaScriptSerializer().Deserialize<Response>(response.Content.ReadAsStringAsync().Result);

                // Only a JSON status_code other than 200 is an error here; a successful reply
                // returns nothing.
                if (oResponse.status_code != 200)
                {
                    throw new GoExceptionOperacional(oResponse.message);
                }
            }
            else
            {
                throw new Exception(response.RequestMessage.ToString());
            }
        }

    }

    /// <summary>
    /// Stamps the row with its approval situation, the database server's current time, and the user
    /// name; the values are passed as parameters.
    /// </summary>
    private void AtualizaSituacao(int id, int situacao, string usuario)
    {
        csDALTelmerix _objGenerico = new csDALTelmerix();
        DbCommand cmdCampos = _objGenerico.Cria_Comando("Update sgpacto_acomp set aprov_situacao = @p_Situacao, aprov_data = GetDate(), aprov_usuario = @p_Usuario Where id = @p_ID");
        cmdCampos.CommandType = CommandType.Text;

        DbParameter[] ParmCampos = new DbParameter[3];

        ParmCampos[0] = _objGenerico.Cria_Parametro("@p_ID");
        ParmCampos[1] = _objGenerico.Cria_Parametro("@p_Situacao");
        ParmCampos[2] = _objGenerico.Cria_Parametro("@p_Usuario");

        ParmCampos[0].Value = id;
        ParmCampos[1].Value = situacao;
        ParmCampos[2].Value = usuario;


        cmdCampos.Parameters.AddRange(ParmCampos);
        try
        {
            _objGenerico.ExecuteNonQuery(ref cmdCampos);
        }
        catch
        {
            throw;
        }
        finally
        {
            _objGenerico = null;
            cmdCampos = null;
        }
    }

    /// <summary>
    /// Runs the listing procedure with the given filters. For each row flagged as sent, it fills
    /// status_pacto, url_amostra and tem_amostra from a live status lookup.
    /// </summary>
    public DataSet ListarBoletosCondo_Pacto(int? codigoInicial, int? codigoFinal, int? classificacao,
        DateTime? dataIni, DateTime? dataFin, int? emissao, int? gerente, int? tipoOcorrencia, int? situacao, Boolean? visualizarEnvioExcluido, Boolean? relatorio, Boolean? separarPagina)
    {
        DataSet retorno = new DataSet();
        string _StringConexao = string.Empty;

        // Uses a local copy of the connection string, so an instance built by the filter
        // constructor (whose field is empty) still queries the default database.
        if (this._StringConexao == string.Empty)
        {
            _StringConexao = BaseUtility.Retorna_StringConexao();
        }
        else
        {
            _StringConexao = this._StringConexao;
        }

        csDALTelmerix _objGenerico = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        DbCommand cmdBoleto = _objGenerico.Cria_Comando("GLBSP_ENVIO_BOLETO_LISTA_PACTO");
        cmdBoleto.CommandType = CommandType.StoredProcedure;

        DbParameter[] ParmCampos = new DbParameter[13];

        ParmCampos[0] = _objGenerico.Cria_Parametro("@p_Condo_Inicial");
        ParmCampos[1] = _objGenerico.Cria_Parametro("@p_Condo_Final");
        ParmCampos[2] = _objGenerico.Cria_Parametro("@p_Classificao");
        ParmCampos[3] = _objGenerico.Cria_Parametro("@p_Data_Inicial");
        ParmCampos[4] = _objGenerico.Cria_Parametro("@p_Data_Final");
        ParmCampos[5] = _objGenerico.Cria_Parametro("@p_Emissao");
        ParmCampos[6] = _objGenerico.Cria_Parametro("@p_Gerente");
        ParmCampos[7] = _objGenerico.Cria_Parametro("@p_Tipo_Ocorrencia");
        ParmCampos[8] = _objGenerico.Cria_Parametro("@p_Situacao");
        ParmCampos[9] = _objGenerico.Cria_Parametro("@p_VisualizarEnvioExcluido");
        ParmCampos[10] = _objGenerico.Cria_Parametro("@p_Relatorio");
        ParmCampos[11] = _objGenerico.Cria_Parametro("@p_Separar_Pagina");
        ParmCampos[12] = _objGenerico.Cria_Parametro("@p_UserName");

        for (int i = 0; i < ParmCampos.Length; i++)
        {
            // Every parameter is nullable because each filter is optional.
            ParmCampos[i].IsNullable = true;
        }

        ParmCampos[0].Value = codigoInicial;
        ParmCampos[1].Value = codigoFinal;
        ParmCampos[2].Value = classificacao;
        ParmCampos[3].Value = dataIni;
        ParmCampos[4].Value = dataFin;
        ParmCampos[5].Value = emissao;
        ParmCampos[6].Value = gerente;
        ParmCampos[7].Value = tipoOcorrencia;
        ParmCampos[8].Value = situacao;
        ParmCampos[9].Value = visualizarEnvioExcluido;
        ParmCampos[10].Value = relatorio;
        ParmCampos[11].Value = separarPagina;


        // Administrators leave @p_UserName unset; any other user is limited to their own rows by
        // user name.
        if (!BaseUtility.GetUsuarioAdministrador(Membership.GetUser().UserName))
        {
            ParmCampos[12].Value = Membership.GetUser().UserName.ToString();
        }

        cmdBoleto.Parameters.AddRange(ParmCampos);
        _objGenerico.ExecuteQuery(ref cmdBoleto, ref retorno, "tables");

        // Picks the result set that holds the rows. For example, relatorio = true or null gives
        // table 1, and relatorio = false gives table 0.
        int j = relatorio != false ? 1 : 0;

        if (retorno.Tables[j].Select("enviado = 1").Length > 0)
        {
            // A new instance is needed for the lookups because the instance running this method
            // may not have loaded API credentials.
            IntegracaoPacto oInt = new IntegracaoPacto();
            DataSet dsRetorno = null;

            foreach (System.Data.DataRow dr in retorno.Tables[j].Select("enviado = 1"))
            {
                try
                {
                    dsRetorno = oInt.StatusProcesso(Convert.ToInt32(dr["nro_processo"]));
                    if (dsRetorno.Tables.Count > 0 && dsRetorno.Tables[0].Rows.Count > 0)
                    {
                        dr["status_pacto"] = dsRetorno.Tables[0].Rows[0]["desc_status"].ToString();
                        dr["url_amostra"] = dsRetorno.Tables[0].Rows[0]["pdf_url"].ToString();
                        dr["tem_amostra"] = dsRetorno.Tables[0].Rows[0]["arquivo_modelo"] != null && ((byte[]) dsRetorno.Tables[0].Rows[0]["arquivo_modelo"]).Length > 0;
                    }
                }
                catch (Exception)
                {
                    // A failed lookup for one row is skipped, so that row keeps the values it had
                    // from the database and the loop goes on.
                    continue;
                }
            }
        }

        return retorno;
    }

    /// <summary>
    /// Marks each selected row as deleted by the current user at the server's current time, using
    /// one UPDATE with OR-joined id clauses.
    /// </summary>
    public void AlterarListaBoletos_Pacto(List<SelecaoIntegracaoPacto> excluirBoletos)
    {
        StringBuilder sbComandoBusca = new StringBuilder();

        if (excluirBoletos.Count > 0)
        {
            sbComandoBusca.Append(" update sgpacto_acomp set excluido_por = @p_Username,  excluido_em = getdate() where ");

            foreach (SelecaoIntegracaoPacto item in excluirBoletos)
            {
                sbComandoBusca.AppendLine(String.Format(" (id = {0} ) or", item.Id));
            }
            // Cuts the final "or" together with its two-character line ending. For example, ids 5
            // and 7 end as "(id = 5 ) or" on one line and "(id = 7 ) " on the next.
            sbComandoBusca.Remove(sbComandoBusca.Length - 4, 4);
        }

        csDALTelmerix _objGenerico = new csDALTelmerix();
        DbCommand cmdBoleto = _objGenerico.Cria_Comando(sbComandoBusca.ToString());
        cmdBoleto.CommandType = CommandType.Text;

        DbParameter[] ParmCampos = new DbParameter[1];

        ParmCampos[0] = _objGenerico.Cria_Parametro("@p_Username", Membership.GetUser().UserName);

        cmdBoleto.Parameters.AddRange(ParmCampos);

        try
        {
            _objGenerico.ExecuteNonQuery(ref cmdBoleto);
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// This constructor skips loading the API parameters. Status lookups made while printing use
    /// a separate instance built with the default connection.
    /// </summary>
    public IntegracaoPacto(int? condoInicial, int? condoFinal, int? classificacao, DateTime dataIni,
        DateTime dataFin, int? emissao, int? gerente, int? tipoOcorrencia, int? situacao, Boolean? visualizarEnvioExcluido, Boolean? relatorio, bool separarPagina)
    {
        this._CondoIni = condoInicial;
        this._CondoFin = condoFinal;
        this._Classif = classificacao;
        this._PeriodoIni = dataIni;
        this._PeriodoFin = dataFin;
        this._Emissao = emissao;
        this._Gerente = gerente;
        this._TipoOcorrencia = tipoOcorrencia;
        this._Situacao = situacao;
        this._VisualizarEnvioExcluido = visualizarEnvioExcluido;
        this._Relatorio = relatorio;
        this._SepararPagina = separarPagina;
    }

    /// <summary>
    /// Calls the listing with the filters stored by the filter constructor.
    /// </summary>
    public DataSet ListarBoletos()
    {
        return ListarBoletosCondo_Pacto(_CondoIni, _CondoFin,
                _Classif, _PeriodoIni, _PeriodoFin,
                _Emissao, _Gerente, _TipoOcorrencia, _Situacao, _VisualizarEnvioExcluido, _Relatorio, _SepararPagina);        
    }

    public Stimulsoft.Report.StiReport Report
    {
        get { return _Report; }
    }

    /// <summary>
    /// ImprimirBase either assigns _Report or throws, so this returns the built report.
    /// </summary>
    public StiReport Imprimir()
    {

        ImprimirBase();

        if (_Report != null)
        {
            return this._Report;
        }

        return null;
    }

    /// <summary>
    /// Builds the report from the listing. It needs the result sets at indexes 0, 1 and 3 to exist.
    /// Index 1 is read as the row table whatever _Relatorio holds, and index 2 is left unnamed.
    /// </summary>
    private void ImprimirBase()
    {
        string nro_processo = string.Empty;
        DataSet ds_processo = null;
        IntegracaoPacto oInt = null;

        int codigo_licenca = 0;
        int codigo = 0;
        string descricao = null;
        DateTime? data = null;

        DataSet ds = ListarBoletos();

        // An empty row set ends printing with an operational message instead of producing an empty
        // report.
        if (ds.Tables[1].Rows.Count == 0)
        {
            throw new GoExceptionOperacional("Nenhum registro encontrado");
        }

        ds.Tables[0].TableName = "Logo";
        ds.Tables[1].TableName = "Boletos";
        ds.Tables[3].TableName = "Cabecalho";

        foreach (DataRow dr in ds.Tables["Boletos"].Rows)
        {
            // Rows without a process number are never sent and have no history to add.
            if (dr["nro_processo"].ToString() == string.Empty)
            {
                continue;
            }
            else
            {
                nro_processo = dr["nro_processo"].ToString().Trim();
            }

            try
            {
                // The lookup instance is created once, on the first row that needs it, and reused
                // for all later rows.
                if (oInt == null)
                    oInt = new IntegracaoPacto();
                ds_processo = oInt.StatusProcesso(Convert.ToInt32(Convert.ToInt32(nro_processo)));
            }
            catch (Exception)
            {
                // A row whose status lookup fails adds no occurrences, and printing goes on with
                // the next row.
                continue;
            }

            // The Ocorrencia table is created only on the first successful lookup, so the report
            // gets no such table if no lookup succeeds.
            if (!ds.Tables.Contains("Ocorrencia"))
            {
                ds.Tables.Add("Ocorrencia");
                ds.Tables["Ocorrencia"].Columns.Add("nro_processo", typeof(int));
                ds.Tables["Ocorrencia"].Columns.Add("codigo", typeof(int));
                ds.Tables["Ocorrencia"].Columns.Add("descricao", typeof(string));
                ds.Tables["Ocorrencia"].Columns.Add("data", typeof(DateTime));
            }

            // Reads the Historico table at index 1 of the status result and links each entry to
            // the boleto through its process number, stored in codigo_licenca.
            foreach (DataRow dr1 in ds_processo.Tables[1].Rows)
            {
                codigo_licenca = Convert.ToInt32(nro_processo);
                codigo = Convert.ToInt32(dr1["codigo"].ToString());
                descricao = dr1["descricao"].ToString();
                data = Convert.ToDateTime(dr1["data"].ToString());

                ds.Tables["Ocorrencia"].Rows.Add(new object[]
                    {codigo_licenca, codigo, descricao, data});
            }
        }

        _Report = new Stimulsoft.Report.StiReport();

        // _SepararPagina selects which embedded template is loaded, and the same flag is also
        // passed to the report as a variable.
        if (_SepararPagina)
        {
            _Report.Load(ObteRa.Properties.Resource_Stimul.Acomp_IntegracaoPacto);
        }
        else
        {
            _Report.Load(ObteRa.Properties.Resource_Stimul.Acomp_IntegracaoPactoSemQuebraCondo);
        }
        oSR = new StimulReportProcess(_Report);

        _Report.Dictionary.Variables.Add("separarPagina", _SepararPagina);

        string DescricaoSubTitulo;
        // A _Classif of 0 or 1 has its own subtitle; any other value, null included, falls to the
        // due-date wording.
        switch (_Classif)
        {
            case 0:
                DescricaoSubTitulo = "Período da solicitação de";
                break;
            case 1:
                DescricaoSubTitulo = "Período do processamento de";
                break;
            default:
                DescricaoSubTitulo  = "Vencimento da emissão de";
                break;
        }

        string subTitulo = _PeriodoIni.ToString("dd/MM/yyyy") + " até " + _PeriodoFin.ToString("dd/MM/yyyy");
        _Report.Dictionary.Variables.Add("DescricaoSubTitulo", DescricaoSubTitulo);
        _Report.Dictionary.Variables.Add("subTitulo", subTitulo);

        // The data is registered after the variables, and Synchronize then aligns the report
        // dictionary with the tables that were renamed and added.
        _Report.RegData(ds);
        _Report.Dictionary.Synchronize();
    }

    /// <summary>
    /// Returns the stored occurrence file for the row, or null when no row has that id.
    /// </summary>
    public byte[] RelOcorrencia(int id)
    {
        DataTable dtRetorno = new DataTable();
        csDALTelmerix _objGenerico = new csDALTelmerix();

        DbCommand cmdCampos = _objGenerico.Cria_Comando("Select rel_ocorrencia From Sgpacto_Acomp where id = " + id.ToString());
        cmdCampos.CommandType = CommandType.Text;

        try
        {
            _objGenerico.ExecuteQuery(ref cmdCampos, ref dtRetorno);
            byte[] arquivoPdf = null;

            if (dtRetorno.Rows.Count > 0)
            {
                arquivoPdf = (byte[]) dtRetorno.Rows[0]["rel_ocorrencia"];
            }

            return arquivoPdf;
        }
        catch
        {
            throw;
        }
        finally
        {
            dtRetorno.Dispose();
            _objGenerico = null;
            cmdCampos = null;
        }
    }

    /// <summary>
    /// Passes the key to the operation stored procedure; a null key is sent as the parameter's
    /// value.
    /// </summary>
    public void Parametro_IntegracaoPacto_Operacao (int? chave)
    {
        csDALTelmerix _objGenerico = new csDALTelmerix();
        DbCommand cmdIntegracao = _objGenerico.Cria_Comando("CNDSP_PARAM_INTEGRACAO_PACTO_OPERACAO");
        cmdIntegracao.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parm = new DbParameter[1];

        Parm[0] = _objGenerico.Cria_Parametro("@p_Chave");
        Parm[0].Value = chave;

        cmdIntegracao.Parameters.AddRange(Parm);

        try
        {
            _objGenerico.ExecuteNonQuery(ref cmdIntegracao);
        }
        catch
        {
            throw;
        }
        finally
        {
            Parm = null;
            _objGenerico = null;
            cmdIntegracao = null;
        }
    }

    public DataTable Param_IntegracaoLista()
    {
        csDALTelmerix _objGenerico = new csDALTelmerix();
        DataTable dtRetorno = new DataTable();

        DbCommand cmdIntegracao = _objGenerico.Cria_Comando("CNDSP_PARAM_INTEGRACAO_PACTO_LISTA");
        cmdIntegracao.CommandType = CommandType.StoredProcedure;

        DbParameter[] Parm = new DbParameter[1];

        Parm[0] = _objGenerico.Cria_Parametro("@p_Username");
        // Same rule as in the listing: administrators leave the user filter unset, and other users
        // see only their own rows.
        if (!BaseUtility.GetUsuarioAdministrador(Membership.GetUser().UserName))
        {
            Parm[0].Value = Membership.GetUser().UserName;
        }

        cmdIntegracao.Parameters.AddRange(Parm);

        try
        {
            _objGenerico.ExecuteQuery(ref cmdIntegracao, ref dtRetorno);
            return dtRetorno;
        }
        catch
        {
            throw;
        }
        finally
        {
            _objGenerico = null;
            dtRetorno = null;
            cmdIntegracao = null;
        }
    }

    /// <summary>
    /// Collects rows that are approved (situation 1) and not yet conferred. It sends them to the
    /// registry and only then flags them, so rows are marked only after the registry accepts them.
    /// When there are no such rows, no HTTP call is made.
    /// </summary>
    public void ControleRegistroPacto()
    {
        DataTable dtrobo = new DataTable();
        csDALTelmerix _objGenerico = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);

        DbCommand cmdConsulta = _objGenerico.Cria_Comando("Select id, emissao, tipo_corresp, id_processo, data_processo, data_solicitacao, usuario_solicitacao, aprov_data, aprov_usuario From sgpacto_acomp where isnull(aprov_situacao, 0) = 1 and isnull(contr_conferencia,0) = 0");
        cmdConsulta.CommandType = CommandType.Text;

        try
        {
            _objGenerico.ExecuteQuery(ref cmdConsulta, ref dtrobo);

            if (dtrobo.Rows.Count > 0)
            {
                // Replaces the instance's _Token with the registry token, so any later service
                // call on the same instance would send this value.
                ApuracaoTokenTalnevan();
                _oRegPacto = new List<RegistroPactoModel>();

                foreach (DataRow dr in dtrobo.Rows)
                {
                    // Each row becomes a model carrying the license code set by Ambiente; the date
                    // columns are converted to text and parsed back as DateTime.
                    _oRegPacto.Add( new RegistroPactoModel
                    {
                        codigo_licenca = _CodigoLicenca,
                        id_acomp = Convert.ToInt32(dr["id"]),
                        emissao = Convert.ToInt32(dr["emissao"]),

                        tipo_corresp = Convert.ToChar(dr["tipo_corresp"]),
                        id_processo = Convert.ToInt32(dr["id_processo"]),
                        data_processo = DateTime.Parse(dr["data_processo"].ToString()),
                        data_solicitacao = DateTime.Parse(dr["data_solicitacao"].ToString()),
                        usuario_solicitacao = dr["usuario_solicitacao"].ToString(),
                        aprov_data = DateTime.Parse(dr["aprov_data"].ToString()),
                        aprov_usuario = dr["aprov_usuario"].ToString()
                    });
                }

                // InsereControle either returns true or throws, so AtualizaTabela runs only after
                // an OK reply.
                if (InsereControle())
                {
                    AtualizaTabela();
                }
            }
        }
        catch 
        {
            throw;
        }
        finally
        {
            _oRegPacto = null;
            _objGenerico = null;
            cmdConsulta.Dispose();
        }

    }

    /// <summary>
    /// Posts the whole _oRegPacto list as a JSON array. The token is sent in the Authorization
    /// header with "Authorization" as its scheme. Any status other than OK throws with that status
    /// name.
    /// </summary>
    private bool InsereControle()
    {
        HttpClient httpClient = new HttpClient();
        httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Authorization", _Token);
        string url = string.Empty;

        // UrlRegistroPacto (configuração) aponta o registro para outro endereço
        if (!string.IsNullOrWhiteSpace(System.Configuration.ConfigurationManager.AppSettings["UrlRegistroPacto"]))
        {
            url = System.Configuration.ConfigurationManager.AppSettings["UrlRegistroPacto"];
        }
        else if (_ambiente_producao)
        {
            url = "https://api.registro.example/producao/RegistroPacto/InsereProcesso";
        }
        else
        {
            url = "http://203.0.113.10/GoApi_teste/RegistroPacto/InsereProcesso";
        }

        var request = new HttpRequestMessage(HttpMethod.Post, url);

        var json = JsonConvert.SerializeObject(_oRegPacto);
        request.Content = new StringContent(json, Encoding.UTF8, "application/json");

        var response = httpClient.SendAsync(request).Result;

        if (response.StatusCode == System.Net.HttpStatusCode.OK)
            return true;
        else
            throw new Exception(response.StatusCode.ToString());
    }

    /// <summary>
    /// Builds the token as the Base64 of an ASCII "value|value" string.
    /// </summary>
    private void ApuracaoTokenTalnevan()
    {
        if (_ambiente_producao)
        {
            _Token = Convert.ToBase64String(new ASCIIEncoding().GetBytes("CNPJ_PLACEHOLDER|API_KEY_PLACEHOLDER"));
        }
        else
        {
            _Token = Convert.ToBase64String(new ASCIIEncoding().GetBytes("CNPJ_PLACEHOLDER|API_KEY_PLACEHOLDER"));
        }
    }

    /// <summary>
    /// Joins the ids into a list for the IN clause; for example, ids 3 and 8 give ",3,8", and
    /// removing the first comma leaves "3,8". It depends on _oRegPacto being non-empty, which
    /// ControleRegistroPacto ensures by running only when rows exist.
    /// </summary>
    private void AtualizaTabela()
    {
        string id_acomp = string.Empty;
        foreach (var item in _oRegPacto)
        {
            id_acomp += ( "," + item.id_acomp.ToString());
        }
        id_acomp = id_acomp.Remove(0, 1);

        csDALTelmerix _objGenerico = new csDALTelmerix(_StringConexao, "System.Data.SqlClient", false);
        // Setting contr_conferencia to 1 takes these rows out of the next ControleRegistroPacto
        // query.
        DbCommand cmdConsulta = _objGenerico.Cria_Comando("Update sgpacto_acomp Set contr_conferencia = 1 Where id in (" + id_acomp + ")");
        cmdConsulta.CommandType = CommandType.Text;
        _objGenerico.ExecuteNonQuery(ref cmdConsulta);
    }

    #region Class

    /// <summary>
    /// Shape of the status reply read by JavaScriptSerializer; property names must match the JSON
    /// keys. The dates stay strings until ConsultarProcesso parses them.
    /// </summary>
    class ResponseConsulta
    {
        public int status_code { get; set; }
        public int service_code { get; set; }
        public int process_status_code { get; set; }
        public string process_status_description { get; set; }
        public string process_status_date { get; set; }
        public List<Lot> lots { get; set; }
    }

    class Lot
    {
        public int lot_number { get; set; }
        public int service_code { get; set; }
        public int process_status_code { get; set; }
        public string process_status_description { get; set; }
        public string process_status_date { get; set; }
        public string link_modelo { get; set; }
        public List<History> history { get; set; }
        /// <summary>
        /// Optional sample file: a type label plus Base64 content that ConsultarProcesso decodes.
        /// </summary>
        public Base64 base64 { get; set; }
    }

    class Base64
    {
        public string type { get; set; }
        public string content { get; set; }
    }

    class History
    {
        public int process_id { get; set; }
        public string process_description { get; set; }
        public string process_date_time { get; set; }
    }

    /// <summary>
    /// Reply to a send; id_envio is read only when status_code is 200.
    /// </summary>
    class ResponseEnvio
    {
        public int status_code { get; set; }
        public string message { get; set; }
        public int id_envio { get; set; }
    }

    class Response
    {
        public int status_code { get; set; }
        public string message { get; set; }
    }

    /// <summary>
    /// Record sent to the registry by Json.NET. ControleRegistroPacto leaves id, qtde_impressoes
    /// and modelo_impressao unset, so they are sent as null.
    /// </summary>
    public class RegistroPactoModel
    {
        public decimal? id { get; set; }
        public int? codigo_licenca { get; set; }
        public int? id_acomp { get; set; }
        public int? emissao { get; set; }
        public char? tipo_corresp { get; set; }
        public int? id_processo { get; set; }
        public DateTime? data_solicitacao { get; set; }
        public DateTime? data_processo { get; set; }
        public string usuario_solicitacao { get; set; }
        public DateTime? aprov_data { get; set; }
        public string aprov_usuario { get; set; }
        public int? qtde_impressoes { get; set; }
        public string modelo_impressao { get; set; }
    }

    /// <summary>
    /// Carries one sgpacto_acomp id chosen for AlterarListaBoletos_Pacto.
    /// </summary>
    public struct SelecaoIntegracaoPacto
    {
        /// <summary>
        /// Chaining to this() initializes the struct before the auto-property is assigned.
        /// </summary>
        public SelecaoIntegracaoPacto(int id) : this()
        {
            this.Id = id;
        }

        public int Id { get; set; }
    }
    #endregion

}
