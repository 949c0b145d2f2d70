/*
 * Runs the PJBank integration cycle and offers helper calls for a second copy of a boleto, for
 * looking up the agency and for linking accounts. Every constructor calls VerificaLicenca first,
 * which reads the licenses and picks staging or production addresses and credentials.
 * LeituraParametros then loads the stored system parameters into a PJ_Param. That object, with the
 * connection string, user and optional Log, is handed to the account, payment and billing classes.
 * Processamento logs failures instead of throwing, while the public helpers rethrow. Log entries
 * are written only when the constructor that takes a Log was used.
 */
using SolvaDex;
using GoPJBank;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SIGADMProcessos_SyvaVia;
using System;
using System.Collections.Generic;
using System.Data;
using System.Net;
using System.Net.Http;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Web;
using System.Web.Script.Serialization;
using SyvaVia;

/// <summary>
/// Descrição resumida de PJBank
/// </summary>
public class PJBank : IDisposable
{
    private string _stringConexao;
    private string _usuario;
    /// <summary>
    /// Null until LeituraParametros runs; Processamento and SegViaBoletos each rebuild it on every
    /// call, so its values reflect the parameter table at that moment.
    /// </summary>
    private PJ_Param _param;
    /// <summary>
    /// Set by VerificaLicenca: false when the license client code is 9900 or 9999, true otherwise.
    /// </summary>
    private bool _ambienteProducao;
    private int _codigoLicenca;
    private int _codigoLicencaCondo;
    /// <summary>
    /// "0" in staging and "1311" in production; an agency returned by the lookup is stored as the
    /// client's own agency only when it differs from this value.
    /// </summary>
    private string _agenciaPadrao;
    private string _baseAddres;
    /// <summary>
    /// Same address as _baseAddres but with its trailing slash removed.
    /// </summary>
    private Uri _baseAddresMiddleware;
    private string _authPass;
    /// <summary>
    /// Only the three-argument constructor sets this; with the other constructors it stays null and
    /// GravarLog silently writes nothing.
    /// </summary>
    private Log _log;
    /// <summary>
    /// Process id passed with every entry that GravarLog writes.
    /// </summary>
    private const int ID_PROCESSO = 1047;

    public string AgenciaPadrao
    {
        get { return _agenciaPadrao; }
    }

    public PJ_Param Param
    {
        get { return _param; }
    }

    public string baseAddres
    {
        get { return _baseAddres; }
    }

    public Uri baseAddresMiddleware
    {
        get { return _baseAddresMiddleware; }
    }

    public string authPass
    {
        get { return _authPass; }
    }

    public int codigoLicenca
    {
        get
        {
            return _codigoLicenca;
        }
    }

    public int codigoLicencaCondo
    {
        get
        {
            return _codigoLicencaCondo;
        }
    }

    public bool ambienteProducao
    {
        get
        {
            return _ambienteProducao;
        }
    }

    /// <summary>
    /// Construtor para execução dentro de um contexto Web, permitindo identificar o usuário logado.
    /// </summary>
    public PJBank()
    {
        try
        {
            _stringConexao = BaseUtility.Retorna_StringConexao();
            // Needs a logged-in Membership user; outside a web request GetUser returns no user and
            // this line fails, which is why the other constructors take the user explicitly.
            _usuario = System.Web.Security.Membership.GetUser().UserName;
            VerificaLicenca();
        }
        catch (GoException e)
        {
            // Each known exception type is rethrown as the same type with a prefix, so callers can
            // still tell operational errors from other ones.
            throw new GoException("[PJBank]" + e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional("[PJBank]" + e.Message);
        }
        catch (Exception e)
        {
            throw new Exception("[PJBank]" + e.Message);
        }
    }

    /// <summary>
    /// Construtor para execução dentro de um contexto fora da página, Sempre que necessitar instanciar o GoBoletos
    /// em outro contexto, utilizar esse método para instanciar.
    /// Caso contrário códigos presentes na classe podem não funcionar, por exemplo a criação de linha de debug no código.
    /// </summary>
    /// <param name="strConexao"></param>
    /// <param name="usuario"></param>
    public PJBank(string strConexao, string usuario)
    {
        try
        {
            _stringConexao = strConexao;
            _usuario = usuario;
            VerificaLicenca();
        }
        catch (GoException e)
        {
            throw new GoException("[PJBank]" + e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional("[PJBank]" + e.Message);
        }
        catch (Exception e)
        {
            throw new Exception("[PJBank]" + e.Message);
        }
    }

    /// <summary>
    /// Construtor com o log do gerenciador de processos
    /// </summary>
    /// <param name="StringConexao"></param>
    /// <param name="usuario"></param>
    /// <param name="Log"></param>
    public PJBank(string StringConexao, string usuario, Log Log)
    {
        try
        {
            _stringConexao = StringConexao;
            _usuario = usuario;
            // The only constructor that keeps a Log, so only instances built here produce log
            // entries.
            _log = Log;
            VerificaLicenca();
        }
        catch (GoException e)
        {
            throw new GoException("[PJBank.Construtor] " + e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional("[PJBank.Construtor] " + e.Message);
        }
        catch (Exception e)
        {
            throw new Exception("[PJBank.Construtor] " + e.Message);
        }
    }

    /// <summary>
    /// Processo completo de integração com o PJBank
    /// </summary>
    public void Processamento(bool ProcessoRapido)
    {
        try
        {
            // In fast mode the start and end log lines are skipped, and so are the savings-account
            // and digital-account steps below.
            if (!ProcessoRapido)
            {
                GravarLog("Início do processamento do PJBank");
            }

            // Must run before any step below, since each step receives _param and would otherwise
            // get null.
            LeituraParametros();

            if (!ProcessoRapido)
            {
                // Integração da Conta Rendimento
                var integracaoCtaRendimento = new PJBank_ContaRendimento(_param, _stringConexao, _usuario, _codigoLicenca, _log);
                // The savings-account step is the only account step that also receives the license
                // code.
                integracaoCtaRendimento.Processamento();

                // Integração da Conta Digital
                var integracaoCtaDigital = new PJBank_ContaDigital(_param, _stringConexao, _usuario, _log);
                integracaoCtaDigital.Processamento();
            }

            // Integração de Pagamentos (Pix, TED e DOC)
            var integracaoPagtos = new PJBank_Pagamento(_param, _stringConexao, _usuario, _log);
            // Payments run in both modes; the flag is passed on so the payment class can shorten
            // its own work.
            integracaoPagtos.Processamento(ProcessoRapido);

            // Integração da cobrança (Boleto e Cartão)
            var integracaoCobranca = new PJBank_Cobranca(_param, _stringConexao, _usuario, _codigoLicenca, _log);
            // Billing runs last, after payments, and also receives the fast-mode flag.
            integracaoCobranca.Processamento(ProcessoRapido);

            if (!ProcessoRapido)
            {
                GravarLog("Término do processamento do PJBank");
            }
        }
        catch (Exception e)
        {
            // Splits a bracketed location prefix off the message so the log stores the text and
            // the location separately; the exception is not rethrown.
            var (descricao, local) = ExtrairInfoExcecao(e, "[PJBank.Processamento]");
            GravarLog(descricao, local);
            // Não re-lança a exceção para evitar interromper outros processamentos
        }
    }

    /// <summary>
    /// Monta a lista de chaves de parâmetros necessárias para leitura
    /// </summary>
    /// <returns>Dicionário com as chaves de parâmetros do Pj_Bank</returns>
    private Dictionary<string, string> MontaListaChaves()
    {
        // The keys are what matter here; the null values are placeholders that
        // ListaValoresParametros receives along with the keys.
        return new Dictionary<string, string>
        {
            ["[PJB]PJBank_dt_ult_consulta"] = null,
            ["[PJB]PJBank_dt_ult_consulta_extrato"] = null,
            ["[PJB]PJBank_dt_ult_consulta_pagtos"] = null,
            ["[PJB]Pjbank_taxa"] = null,
            ["[PJB]PJBank_ddd"] = null,
            ["[PJB]PJBank_telefone"] = null,
            ["[PJB]PJBank_email"] = null,
            ["[PJB]PJBank_agencia_cliente"] = null
        };
    }

    /// <summary>
    /// Leitura dos parâmetros da integração
    /// </summary>
    private void LeituraParametros()
    {
        DataTable dtDados = null;

        // Reads every key from MontaListaChaves in one query; the rows are then matched by their
        // "chave" column.
        dtDados = new ParamSistema(_stringConexao).ListaValoresParametros(0, MontaListaChaves(), 50);
        // Fewer than 3 of the 8 keys found is treated as an outdated installation. With 3 or more
        // present, any missing key falls back to the defaults below or stays unset.
        if (dtDados.Rows.Count < 3)
        {
            throw new GoExceptionOperacional("Parâmetros do serviço não encontrado ou incompleto - Atualize o sistema (AdministraçãoWeb) ");
        }

        _param = new PJ_Param();

        _param.ambienteProducao = _ambienteProducao;
        _param.urlServ = _baseAddres;
        _param.authPass = _authPass;
        _param.urlMiddleware = _baseAddresMiddleware;
        _param.codigoLicencaCondo = _codigoLicencaCondo;

        // When the key is missing the date falls back to midnight 30 days ago; for example,
        // running at 10:00 on day 31 of a month gives day 1 at 00:00.
        if (dtDados.Select("chave = '[PJB]PJBank_dt_ult_consulta'").Length > 0)
        {
            _param.dt_ult_consulta = Convert.ToDateTime(dtDados.Select("chave = '[PJB]PJBank_dt_ult_consulta'")[0]["valor"].ToString());
        }
        else
        {
            // The extract and payment dates below fall back to only 15 days back, for the limit
            // explained in the comments further down.
            _param.dt_ult_consulta = DateTime.Now.AddDays(-30).Date;
        }

        // Para a consulta de extrato estamos usando 15 dias pois eles exigem um limite máximo para as datas de consulta
        // então com esse limite conseguimos fazer uma execução rápida da consulta sem o travamento em uso
        if (dtDados.Select("chave = '[PJB]PJBank_dt_ult_consulta_extrato'").Length > 0)
        {
            _param.dt_ult_consulta_extrato = Convert.ToDateTime(dtDados.Select("chave = '[PJB]PJBank_dt_ult_consulta_extrato'")[0]["valor"].ToString());
        }
        else
        {
            _param.dt_ult_consulta_extrato = DateTime.Now.AddDays(-15).Date;
        }

        // Para a consulta de pagamentos estamos usando 15 dias pois eles exigem um limite máximo para as datas de consulta
        // então com esse limite conseguimos fazer uma execução rápida da consulta sem o travamento em uso
        if (dtDados.Select("chave = '[PJB]PJBank_dt_ult_consulta_pagtos'").Length > 0)
        {
            _param.dt_ult_consulta_pagtos = Convert.ToDateTime(dtDados.Select("chave = '[PJB]PJBank_dt_ult_consulta_pagtos'")[0]["valor"].ToString());
        }
        else
        {
            _param.dt_ult_consulta_pagtos = DateTime.Now.AddDays(-15).Date;
        }

        // A key that exists but is blank leaves tarifa_padrao unset, which avoids
        // Convert.ToDecimal failing on an empty string.
        if (dtDados.Select("chave = '[PJB]Pjbank_taxa'").Length > 0 && !string.IsNullOrWhiteSpace(dtDados.Select("chave = '[PJB]Pjbank_taxa'")[0]["valor"].ToString()))
        {
            // The dot is swapped for a comma before parsing with the current culture. Under a
            // culture whose decimal separator is a comma, "2.50" becomes "2,50" and parses to
            // 2.50.
            _param.tarifa_padrao = Convert.ToDecimal(dtDados.Select("chave = '[PJB]Pjbank_taxa'")[0]["valor"].ToString().Replace(".", ","));
        }

        if (dtDados.Select("chave = '[PJB]PJBank_ddd'").Length > 0)
        {
            _param.ddd = dtDados.Select("chave = '[PJB]PJBank_ddd'")[0]["valor"].ToString();
        }

        if (dtDados.Select("chave = '[PJB]PJBank_telefone'").Length > 0)
        {
            _param.telefone = dtDados.Select("chave = '[PJB]PJBank_telefone'")[0]["valor"].ToString();
        }

        if (dtDados.Select("chave = '[PJB]PJBank_email'").Length > 0)
        {
            _param.email = dtDados.Select("chave = '[PJB]PJBank_email'")[0]["valor"].ToString();
        }

        if (dtDados.Select("chave = '[PJB]PJBank_agencia_cliente'").Length > 0)
        {
            // The stored agency is kept encrypted and is decrypted here. Finding it marks the
            // parameters as loaded with a client-specific agency, so callers need not run
            // Param_Agencia_PJBank.
            _param.agencia_pjbank = CryptorEngine.Decrypt(dtDados.Select("chave = '[PJB]PJBank_agencia_cliente'")[0]["valor"].ToString(), true);
            _param.agencia_padrao = false;
            _param.param_agencia_carregado = true;
        }
    }

    /// <summary>
    /// Buscas os parâmetros da agência associada com o cliente, sendo a que identifica as chamadas REST
    /// </summary>
    /// <param name="Param"></param>
    public void Param_Agencia_PJBank(ref PJ_Param Param)
    {
        DataTable dtDados = null;
        AgenciasPJBankModel Agencia = null;
        ParamSistema objParam = null;

        try
        {
            objParam = new ParamSistema(_stringConexao);
            // Unlike LeituraParametros, this reads only the agency key. It does not demand a
            // minimum number of rows.
            dtDados = objParam.ListaValoresParametros(0, "'[PJB]PJBank_agencia_cliente'", 50);
            if (dtDados.Select("chave = '[PJB]PJBank_agencia_cliente'").Length > 0)
            {
                Param.agencia_pjbank = CryptorEngine.Decrypt(dtDados.Select("chave = '[PJB]PJBank_agencia_cliente'")[0]["valor"].ToString(), true);
                Param.agencia_padrao = false;
            }
            else
            {
                // With no stored agency, asks the remote service for one based on the license
                // code.
                Agencia = AgenciaPJBankLista();
                if (Agencia != null)
                {
                    Param.agencia_pjbank = Agencia.agencia;
                    Param.tarifa_pjbank = Agencia.tarifa;
                    // Only an agency that differs from the default is persisted, encrypted. A
                    // default agency is looked up again on every call because nothing is saved for
                    // it.
                    if (Agencia.agencia != _agenciaPadrao)
                    {
                        Param.agencia_padrao = false;
                        objParam.GravaParametros("U", 0, "[PJB]PJBank_agencia_cliente", CryptorEngine.Encrypt(Agencia.agencia.ToString(), true), null, 50);
                    }
                    else
                    {
                        Param.agencia_padrao = true;
                    }
                }
                else
                {
                    // If the service returns nothing or a non-200 status, the default agency is
                    // used.
                    Param.agencia_pjbank = _agenciaPadrao;
                    Param.agencia_padrao = true;
                }
            }

            // Set on every successful path, whether the agency came from storage, from the service
            // or from the default.
            Param.param_agencia_carregado = true;
        }
        catch (GoException e)
        {
            throw new GoException("[Param_Agencia_PJBank]" + e.Message);
        }
        catch (GoExceptionOperacional e)
        {
            throw new GoExceptionOperacional("[Param_Agencia_PJBank]" + e.Message);
        }
        catch (Exception e)
        {
            throw new Exception("[Param_Agencia_PJBank]" + e.Message);
        }
        finally
        {
            if (dtDados != null)
            {
                dtDados.Dispose();
            }

            Agencia = null;
            objParam = null;
        }
    }

    private void VerificaLicenca()
    {
        try
        {
            Licenca objLicenca = new Licenca(50, _stringConexao);
            objLicenca.LeLicenca();
            _codigoLicenca = objLicenca.CodigoLicenca;

            // These two client codes select staging; any other client code selects production.
            if (objLicenca.CodigoCliente == 9900 || objLicenca.CodigoCliente == 9999)
            {
                _ambienteProducao = false;
                _agenciaPadrao = "0";
                _baseAddres = System.Configuration.ConfigurationManager.AppSettings["PJBank_UrlMiddlewareStaging"] ?? "https://middleware-api.example/staging/api/v1/";
                _authPass = "STAGING_AUTH_PASS_PLACEHOLDER";
                // Trims the trailing slash. For example, ".../api/v1/" becomes ".../api/v1" for
                // the middleware Uri, while _baseAddres keeps the slash.
                _baseAddresMiddleware = new Uri(_baseAddres.TrimEnd('/'));
            }
            else
            {
                _ambienteProducao = true;
                _agenciaPadrao = "1311";
                _baseAddres = System.Configuration.ConfigurationManager.AppSettings["PJBank_UrlMiddlewareProducao"] ?? "https://middleware-api.example/api/v1/";
                _authPass = "PRODUCTION_AUTH_PASS_PLACEHOLDER";
                _baseAddresMiddleware = new Uri(_baseAddres.TrimEnd('/'));
            }


            // Licença Novos Boletos + Condomínio
            objLicenca = new Licenca(85, _stringConexao);
            // A second license read fills _codigoLicencaCondo. If it fails, the whole constructor
            // fails, even though the first license was read.
            objLicenca.LeLicenca();
            _codigoLicencaCondo = objLicenca.CodigoLicenca;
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

    #region Processos Externos

    /// <summary>
    /// Gera a 2ª via de boleto a partir do código único que identifica a linha da lista de recibo na tabela ListaRecibos no GoBoleto
    /// </summary>
    /// <param name="id_ListaRecibos"></param>
    /// <param name="SegViaDataVencto"></param>
    /// <param name="SegViaIncluirMulta"></param>
    /// <param name="SegViaDataLimiteDesconto"></param>
    /// <param name="SegViaDataLimiteMulta"></param>
    /// <param name="SegViaDataLimitePagto"></param>
    public List<PJ_Boleto_Ret> SegViaBoletos(int id_ListaRecibos, DateTime? SegViaDataVencto, bool SegViaIncluirMulta, DateTime? SegViaDataLimiteDesconto, DateTime? SegViaDataLimiteMulta, DateTime? SegViaDataLimitePagto)
    {
        PJBank_Cobranca objBoletos = null;

        try
        {
            // Reloads parameters so the billing class gets current values; this call does not go
            // through Processamento.
            LeituraParametros();

            // Created without a Log, so nothing the billing class writes reaches the process log
            // on this path.
            objBoletos = new PJBank_Cobranca(_param, _stringConexao, _usuario, _codigoLicenca);
            objBoletos.BoletosRegistrar(id_ListaRecibos, SegViaDataVencto, SegViaIncluirMulta, SegViaDataLimiteDesconto, SegViaDataLimiteMulta, SegViaDataLimitePagto);
            return objBoletos.BoletosRegistrados;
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
            if (objBoletos != null)
            {
                objBoletos.Dispose();
            }
        }
    }


    public bool AgenciaPropria()
    {
        ParamSistema objParam = null;
        AgenciasPJBankModel Agencia = null;

        try
        {
            // With no connection string, the parameterless ParamSistema is used instead.
            if (!string.IsNullOrWhiteSpace(_stringConexao))
            {
                objParam = new ParamSistema(_stringConexao);
            }
            else
            {
                objParam = new ParamSistema();
            }

            // Any stored agency key counts as the client's own agency, whatever its value.
            if (objParam.ListaParametrosValor(0, "'[PJB]PJBank_agencia_cliente'", 50).Count > 0)
            {
                return true;
            }
            else
            {
                Agencia = AgenciaPJBankLista();
                if (Agencia != null)
                {
                    // Returns true and caches the agency only when the service reports a
                    // non-default agency. A default agency or no answer falls through to false.
                    if (Agencia.agencia != AgenciaPadrao)
                    {
                        objParam.GravaParametros("U", 0, "[PJB]PJBank_agencia_cliente", CryptorEngine.Encrypt(Agencia.agencia.ToString(), true), null, 50);
                        return true;
                    }
                }
            }

            return false;
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objParam = null;
            Agencia = null;
        }
    }

    /// <summary>
    /// Faz a consulta via API no middleware da Talnevan para listar as agências disponíveis por licença
    /// </summary>
    /// <returns></returns>
    public AgenciasPJBankModel AgenciaPJBankLista()
    {
        try
        {
            HttpClient cliente = new HttpClient();
            cliente.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            // The scheme is the literal "Authorization" and its parameter is the token from
            // ApuracaoToken, so the header reads "Authorization: Authorization <token>".
            cliente.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Authorization", ApuracaoToken());

            string url = string.Empty;
            if (_ambienteProducao)
            {
                url = System.Configuration.ConfigurationManager.AppSettings["PJBank_UrlConsultaAgenciaProducao"] ?? "https://api.example/Producao/PJBank/ConsultaAgencia";
            }
            else
            {
                url = System.Configuration.ConfigurationManager.AppSettings["PJBank_UrlConsultaAgenciaStaging"] ?? "http://203.0.113.10/Paybox_teste/PJBank/ConsultaAgencia";
            }

            // Blocks on .Result, so the calling thread waits for the whole HTTP exchange; the
            // license code is the only query parameter.
            var request2 = new HttpRequestMessage(HttpMethod.Get, url + "?cod_licenca=" + _codigoLicenca.ToString());
            var response2 = cliente.SendAsync(request2).Result;

            // Only status 200 is deserialized; any other status gives null, which callers treat as
            // "use the default agency".
            if (response2.StatusCode == HttpStatusCode.OK && response2 != null && response2.Content != null)
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                return serializer.Deserialize<AgenciasPJBankModel>(response2.Content.ReadAsStringAsync().Result);
            }
            else
            {
                return null;
            }
        }
        catch
        {
            throw;
        }
    }

    /// <summary>
    /// Returns the Base64 encoding of the ASCII bytes of a fixed pipe-separated pair of values;
    /// nothing varies per call.
    /// </summary>
    private string ApuracaoToken()
    {
        try
        {
            return Convert.ToBase64String(new ASCIIEncoding().GetBytes("CNPJ_PLACEHOLDER|API_TOKEN_PLACEHOLDER"));
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    public string Link_Detalhes_Boleto(int id_unico, string credencial, string chave)
    {
        Boletos_PJBank objBoletos = null;

        try
        {
            objBoletos = new Boletos_PJBank(_baseAddres, _authPass, _ambienteProducao);
            // Returns the detail link only when the query succeeds, otherwise an empty string
            // rather than null.
            if (objBoletos.Consulta_Detalhes_Boleto(id_unico, credencial, chave))
            {
                return objBoletos.boletoDetalhes.link_info;
            }
            else
            {
                return string.Empty;
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            objBoletos = null;
        }
    }

    public bool VincularContasCobranca(string cta_digital_credencial, string cta_digital_chave, string cta_cobranca_credencial, string cta_cobranca_chave)
    {
        HttpResponseMessage Ret = null;
        Utils objApi = null;

        try
        {
            objApi = new Utils(_baseAddres, _authPass, _ambienteProducao);
            // POSTs with no body to the digital account's links path, ending with the billing
            // credential. The digital key goes in X-CHAVE-CONTA and the billing key in X-CHAVE.
            Ret = objApi.Requisicao_Dinamica(HttpMethod.Post, "contadigital/" + cta_digital_credencial + "/vinculos/" + cta_cobranca_credencial, null, "X-CHAVE-CONTA", cta_digital_chave, "X-CHAVE", cta_cobranca_chave);
            if (Ret != null && Ret.Content != null && Ret.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (Ret != null)
            {
                Ret.Dispose();
            }

            if (objApi != null)
            {
                objApi.Dispose();
            }
        }
    }

    public bool DesvincularContasCobranca(string cta_digital_credencial, string cta_digital_chave, string cnpj_repasse, string banco_repasse,
                                          string agencia_repasse, string conta_repasse, string tipo_conta_repasse)
    {
        HttpResponseMessage Ret = null;
        Utils objApi = null;

        try
        {
            objApi = new Utils(_baseAddres, _authPass, _ambienteProducao);
            // The payout destination goes in the request body, because unlinking sends only the
            // digital account key header.
            var objJSON = new JObject
            {
                ["cnpj_repasse"] = cnpj_repasse,
                ["banco_repasse"] = banco_repasse,
                ["agencia_repasse"] = agencia_repasse,
                ["conta_repasse"] = conta_repasse,
                ["tipo_conta_repasse"] = tipo_conta_repasse
            };

            // DELETE with a JSON body; the billing account key header is left null.
            Ret = objApi.Requisicao_Dinamica(HttpMethod.Delete, "contadigital/" + cta_digital_credencial + "/vinculos", JsonConvert.SerializeObject(objJSON), "X-CHAVE-CONTA", cta_digital_chave, null, null);
            if (Ret != null && Ret.Content != null && Ret.StatusCode == HttpStatusCode.OK)
            {
                return true;
            }
        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
        finally
        {
            if (Ret != null)
            {
                Ret.Dispose();
            }

            if (objApi != null)
            {
                objApi.Dispose();
            }
        }

        // Reached when the response is missing, has no content or is not 200.
        return false;
    }
    #endregion

    /// <summary>
    /// Grava o log da integração usando o id do processo no GoEsicronizador
    /// </summary>
    /// <param name="descricao"></param>
    public void GravarLog(string descricao)
    {
        try
        {
            // Writes with an empty location, which GravarLog keeps as empty.
            this.GravarLog(descricao, string.Empty);
        }
        catch (Exception ex)
        {
            throw new Exception("[PJBank.GravarLog] " + ex.Message);
        }
    }

    /// <summary>
    /// Grava o log no GoEsicronizador com informação da rotina.
    /// </summary>
    /// <param name="descricao"></param>
    /// <param name="local"></param>
    public void GravarLog(string descricao, string local)
    {
        try
        {
            // Returns quietly with no Log or a blank description, so callers never need to check
            // _log themselves.
            if (_log == null || string.IsNullOrWhiteSpace(descricao))
            {
                return;
            }

            string prefixo = "[GerenciadorProcessos] ";
            string descricaoCompleta = prefixo + descricao;

            // Trunca a descrição para não exceder o limite do banco de dados (6000 caracteres)
            string descricaoTruncada = descricaoCompleta.Length > 6000
                ? descricaoCompleta.Substring(0, 6000)
                : descricaoCompleta;

            // Trunca o local para não exceder 200 caracteres
            string localTruncado = string.IsNullOrWhiteSpace(local) 
                ? string.Empty 
                : (local.Length > 200 ? local.Substring(0, 200) : local);

            // The 23-character prefix counts toward the 6000 limit. A 5990-character description
            // becomes 6013 characters and loses its last 13.
            _log.GravaLog(ID_PROCESSO, descricaoTruncada, localTruncado);
        }
        catch (Exception ex)
        {
            throw new Exception("[PJBank.GravarLog] " + ex.Message);
        }
    }

    /// <summary>
    /// Extrai a descrição e local limpos de uma exceção do PJBank
    /// </summary>
    private (string descricao, string local) ExtrairInfoExcecao(Exception ex, string contexto)
    {
        string descricao = ex.Message;
        string local = contexto;

        // Verifica se a mensagem contém informação de classe/método entre colchetes
        // Formato: [Classe.Metodo] Mensagem da exceção
        if (ex.Message.Contains("]") && ex.Message.Length > ex.Message.LastIndexOf("]") + 1)
        {
            // Uses the last "]", so "[A][B] text" puts "[A][B]" into the location. A message that
            // ends in "]" fails the check above and stays whole in descricao.
            int indiceFimColchetes = ex.Message.LastIndexOf("]") + 1;
            // Example: "[PJBank_Cobranca.Registrar] Falha" with context "[PJBank.Processamento]"
            // gives descricao " Falha" (leading space kept) and local "[PJBank.Processamento]
            // [PJBank_Cobranca.Registrar]".
            descricao = ex.Message.Substring(indiceFimColchetes);
            local = contexto + " " + ex.Message.Substring(0, indiceFimColchetes);
        }

        return (descricao, local);
    }


    public void Dispose()
    {
        // Holds nothing to release here; it only suppresses finalization, so a using block around
        // PJBank has no further effect.
        GC.SuppressFinalize(this);
    }
}

/// <summary>
/// Shape of the agency service's JSON answer, filled by JavaScriptSerializer by property name. Code
/// and rate are nullable, so an answer missing either still deserializes.
/// </summary>
public class AgenciasPJBankModel
{
    public int? codigo_licenca { get; set; }
    public string agencia { get; set; }
    public decimal? tarifa { get; set; }
}
