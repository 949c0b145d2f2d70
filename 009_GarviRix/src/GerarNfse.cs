/*
 * Issues and follows up municipal service invoices (NFSe) for one company, with each tax-office
 * provider selected by the numeric oMunicipio.Provedor code. A constructor loads the company and
 * its municipality record. Gerar_Nfse reads the pending RPS data and hands it to a
 * provider-specific generator. Consultar_InfoRps and Consultar_RpsNfse dispatch protocol queries
 * the same way. Data goes either straight through NotasFiscaisNfse with a connection string or
 * through the companion web service in oComplementos, chosen by whether _UrlWebService is blank.
 * VerificarLotesPendentes walks the pending batches, queries each one, and parses the returned XML
 * with the recursive BuscaReferenciaXml_ methods into _DtNfse before saving the invoice numbers.
 */
using GarviRix.wsBH;
using GarviRix.wsBelemPA;
using GarviRix.wsFortaleza;
using GarviRix.wsGinfes;
using GarviRix.wsIssNetOnline;
using GarviRix.wsLimeiraSP;
using GarviRix.wsSaoLuiz_MA;
using GarviRix.wsSaoPaulo;
using GarviRix.wsSefazANDownload;
using GarviRix.wsSefazRS;
using GarviRix.wsSefazRSConsulta;
using GarviRix.wsSemfaz;
using GarviRix.wsSorocabaSP;
using GarviRix.wsTaboaoDaSerra;
using GarviRix.wsVitoria;
using System;
using System.Data;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;
using System.Xml;

public partial class GerarNfse
{
    /// <summary>
    /// Company identifier passed to every listing, saving and batch call in this class.
    /// </summary>
    protected internal int _Empresa;
    /// <summary>
    /// Municipality code. Each constructor reads it with .Value only after creating _Notas with
    /// this and calling EmpresaNfse_Lista. Keep that order when changing a constructor.
    /// </summary>
    protected internal int? _Cod_Ibge;
    protected internal string _Ccm;
    protected internal decimal? _Cnpj;

    /// <summary>
    /// Optional date and RPS-number filters passed on to the listing queries. Only the two range
    /// constructors assign them.
    /// </summary>
    protected internal DateTime? _dtIni;
    protected internal DateTime? _dtFin;
    protected internal int? _RpsIni;
    protected internal int? _RpsFin;

    /// <summary>
    /// Local data access object, used whenever _UrlWebService is blank.
    /// </summary>
    protected internal NotasFiscaisNfse _Notas;
    protected internal LotesRps _LoteRps;
    /// <summary>
    /// Dataset returned by NotasFiscais_Lista. Gerar_Nfse treats an empty table 0 as nothing to
    /// send and reads a message column from row 0 of table 4.
    /// </summary>
    protected internal DataSet _Ds;
    protected internal XmlDocument _Xml;
    protected internal XmlDocument _XmlConsulta;
    protected internal X509Certificate2 _Certificado;
    /// <summary>
    /// Raw reply text that VerificarLotesPendentes loads with XmlDocument.LoadXml, so it must be
    /// well-formed XML whenever that method parses it.
    /// </summary>
    protected internal string _RetornoWebService;
    protected internal string _Usuario;
    /// <summary>
    /// Batch number sent to oComplementos.AtualizarUltLote after a successful send.
    /// </summary>
    protected internal int _Lote;
    protected internal string _RpsProcessadas;
    protected internal string _RpsNaoProcessadas;
    /// <summary>
    /// Success flag. It is reset to false by the constructors and at the start of each query
    /// method, then read after the provider calls return, both to record the batch and to decide
    /// whether to parse the reply.
    /// </summary>
    protected internal bool _Efetuado;
    /// <summary>
    /// Set to true only when the listing returns no rows, and exposed read-only through Registro.
    /// </summary>
    protected internal bool _Registro;
    protected internal bool _LoteComOcorrencia;
    protected internal string _Protocolo;
    /// <summary>
    /// Database id of the pending batch currently handled by the loop in VerificarLotesPendentes,
    /// used for LotesRps_Alterar and RetirarProtocoloRps.
    /// </summary>
    protected internal int _LoteId;
    /// <summary>
    /// Connection string for the local path. The constructor that takes only a URL does not store
    /// it, so that instance reaches its data through oComplementos.
    /// </summary>
    protected internal string _StringConexao;

    /// <summary>
    /// Client for the companion web service. Only the two constructors that take UrlWebService
    /// create it, and every branch that uses it is guarded by a non-blank _UrlWebService.
    /// </summary>
    private SyraNor.wsTalsaRia.wsTalsaRia oComplementos;
    /// <summary>
    /// Base address of the companion service. A null or blank value selects the local database path
    /// throughout the class.
    /// </summary>
    private string _UrlWebService;
    private string _Senha;
    private string _Controle;
    private string _ApplicationName;

    protected string _UsuarioX;
    /// <summary>
    /// Batch status text read after Consultar_InfoRps. A blank value, "3" and "4" each take a
    /// separate branch, and a non-blank value is converted with Convert.ToInt32, so it must be
    /// numeric.
    /// </summary>
    protected internal string _SituacaoRps;
    /// <summary>
    /// Error text stored with a batch when its status comes back blank.
    /// </summary>
    protected internal string _DescricaoErro;
    /// <summary>
    /// Text of the first DataEnvioLote node met during parsing. It is copied into data_emissao of
    /// every ChaveNFeRPS and ChaveNFSeRPS row, and this class never clears it.
    /// </summary>
    protected internal string _sData_SaoPaulo;

    protected internal StringBuilder _RetornoBH;

    #region DataTables e DataRows
    /// <summary>
    /// Company rows returned by EmpresaNfse_Lista in each constructor.
    /// </summary>
    protected internal DataTable _DtEmpresa;
    /// <summary>
    /// Result table rebuilt before each parse with the columns empresa, rps, nfse, cod_verificacao
    /// and data_emissao, then written row by row to the database.
    /// </summary>
    protected internal DataTable _DtNfse;
    /// <summary>
    /// Receives infProt entries whose status is neither 100 nor 104. It must already exist with the
    /// columns empresa, rps, erro and descricao, because this class only adds rows to it.
    /// </summary>
    protected internal DataTable _DtNfseNaoProcessadas;
    /// <summary>
    /// Row shared across recursion levels: the InfNfse branch creates it and fills the invoice
    /// fields, and the nested IdentificacaoRps branch adds the RPS number and appends it to the
    /// table.
    /// </summary>
    protected internal DataRow _RowNfse;
    protected internal DataRow _RowNfseNaoProcessadas;
    #endregion

    #region WebService
    protected internal GarviRix.wsBH.NfseWSService oWsBH;
    protected internal GarviRix.wsGinfes.ServiceGinfesImplService oWsGinfes;
    protected internal GarviRix.wsFortaleza.ServiceGinfesImplServiceService oWsFortaleza;
    protected internal GarviRix.wsIssNetOnline.Servicos oWsIssNetOnline;
    protected internal GarviRix.wsSemfaz.NfseWSService oWsSemfaz;
    protected internal GarviRix.wsTaboaoDaSerra.ws_nfe oWsTaboao;
    protected internal GarviRix.wsSaoLuiz_MA.LoteRpsService oWsSaoLuiz_MA;
    protected internal GarviRix.wsSaoPaulo.LoteNFe oWsSaoPaulo;
    protected internal GarviRix.wsBelemPA.LoteRpsService oWsBelemPA;
    protected internal GarviRix.wsSorocabaSP.LoteRpsService oWsSorocabaSP;
    protected internal GarviRix.wsVitoria.NotaFiscalService oWsVitoriaES;
    protected internal GarviRix.wsLimeiraSP.NfseWSService oWsLimeiraSP;
    protected internal GarviRix.wsSefazRS.NFeAutorizacao4 oWsSefazRS;
    protected internal GarviRix.wsSefazANDownload.NFeDistribuicaoDFe oWsSefazANDownload;
    protected internal GarviRix.wsSefazRSConsulta.NFeRetAutorizacao4 oWsSefazRSConsultar;
    protected internal MunicipioNfe _MunicipioNfe;
    /// <summary>
    /// Municipality record whose Provedor code drives every dispatch in this class. Each
    /// constructor throws when Le_Municipio returns null.
    /// </summary>
    protected internal MunicipioProvedor oMunicipio;
    #endregion

    #region Variaveis Auxiliares p/ Enviar para o DSF
    protected internal bool bCargaTributaria;
    protected internal DataTable _Dsf_Valores;
    #endregion

    /// <summary>
    /// Taken from the cod_dimob column of each pending batch. A DBNull or negative value makes
    /// Convert.ToUInt32 throw.
    /// </summary>
    protected internal uint _codCidadeDimob;

    /// <summary>
    /// Client identifier passed with every companion service call.
    /// </summary>
    protected internal string _IdentifCliente;

    public bool Registro
    {
        get { return _Registro; }
    }

    public bool Efetuado
    {
        get { return _Efetuado; }
    }

    public bool LoteComOcorrencia
    {
        get { return _LoteComOcorrencia; }
    }

    /// <summary>
    /// Write-only setter for the municipality code.
    /// </summary>
    public int? CodIbge
    {
        set { _Cod_Ibge = value; }
    }

    public string Ccm
    {
        get { return _Ccm; }
        set { _Ccm = value; }
    }

    public decimal? Cnpj
    {
        get
        {
            return _Cnpj;
        }
        set { _Cnpj = value; }
    }

    /// <summary>
    /// Local-database constructor: it stores the arguments, loads the company through
    /// NotasFiscaisNfse and resolves the provider record.
    /// </summary>
    public GerarNfse(int Empresa, string Usuario, string StringConexao)
    {
        _Empresa = Empresa;
        _Usuario = Usuario;
        _StringConexao = StringConexao;
        _Efetuado = false;
        _Registro = false;

        // NotasFiscaisNfse receives this, and EmpresaNfse_Lista runs before _Cod_Ibge.Value is
        // read on the following lines.
        _Notas = new NotasFiscaisNfse(Empresa, Usuario, StringConexao, this);
        _DtEmpresa = _Notas.EmpresaNfse_Lista();
        _MunicipioNfe = new MunicipioNfe();

        // Le_Municipio returning null aborts construction, so the object is never left without a
        // provider record.
        oMunicipio = _MunicipioNfe.Le_Municipio(_Cod_Ibge.Value);
        if (oMunicipio == null)
            throw new Exception("Não é possível exportar os dados para o município da empresa.");

    }

    /// <summary>
    /// Remote constructor: it prepares an authenticated companion client and then loads the company
    /// and municipality the same way as the local constructor.
    /// </summary>
    public GerarNfse(int Empresa, string Usuario, string StringConexao, string UrlWebService, string Senha, string Controle, string ApplicationName, string UsuarioX)
    {
        // Authentication header attached to oComplementos, so every companion call carries these
        // four credentials.
        SyraNor.wsTalsaRia.AutenticaWs oWS = new SyraNor.wsTalsaRia.AutenticaWs();
        oWS.Usuario = UsuarioX;
        oWS.Senha = Senha;
        oWS.Controle = Controle;
        oWS.ApplicationName = ApplicationName;

        _Empresa = Empresa;
        _Usuario = Usuario;
        _Efetuado = false;
        _Registro = false;
        _UrlWebService = UrlWebService;
        _UsuarioX = UsuarioX;
        _Senha = Senha;
        _Controle = Controle;
        _ApplicationName = ApplicationName;

        oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
        // The companion service address is the base URL plus "wsTalsaRia.asmx", so the base must end
        // with a slash.
        oComplementos.Url = UrlWebService + "wsTalsaRia.asmx";
        oComplementos.AutenticaWsValue = oWS;

        // StringConexao is passed to NotasFiscaisNfse together with the remote credentials, but it
        // is not kept in _StringConexao here.
        _Notas = new NotasFiscaisNfse(Empresa, Usuario, StringConexao, this, UrlWebService, _Senha, _Controle, _ApplicationName, _UsuarioX);
        _DtEmpresa = _Notas.EmpresaNfse_Lista();
        _MunicipioNfe = new MunicipioNfe();
        oMunicipio = _MunicipioNfe.Le_Municipio(_Cod_Ibge.Value);
        if (oMunicipio == null)
            throw new Exception("Não é possível exportar os dados para o município da empresa.");
    }

    /// <summary>
    /// Local-database constructor that also sets the date and RPS range used by NotasFiscais_Lista.
    /// </summary>
    public GerarNfse(int Empresa, DateTime? DtIni, DateTime? DtFin, int? RpsIni, int? RpsFin, string Usuario, string StringConexao)
    {
        _Empresa = Empresa;
        _dtIni = DtIni;
        _dtFin = DtFin;
        _RpsIni = RpsIni;
        _RpsFin = RpsFin;
        _Usuario = Usuario;
        _StringConexao = StringConexao;
        _Efetuado = false;
        _Registro = false;

        // _Cod_Ibge is passed while still holding whatever value it has at this point, before
        // Le_Municipio is reached below.
        _Notas = new NotasFiscaisNfse(_Empresa, _dtIni, _dtFin, _RpsIni, _RpsFin, _Cod_Ibge, _Usuario, _StringConexao, this);
        _DtEmpresa = _Notas.EmpresaNfse_Lista();
        _MunicipioNfe = new MunicipioNfe();

        oMunicipio = _MunicipioNfe.Le_Municipio(_Cod_Ibge.Value);
        if (oMunicipio == null)
            throw new Exception("Não é possível exportar os dados para o município da empresa.");
    }

    /// <summary>
    /// Método que instancia um objeto GerarNfse passando como parâmetros o DataSet de cada campo e parâmetros adicionais para comunicação com o WebService
    /// </summary>
    public GerarNfse(int Empresa, DateTime? DtIni, DateTime? DtFin, int? RpsIni, int? RpsFin, string Usuario, string StringConexao, string UrlWebService, string Senha, string Controle, string ApplicationName, string UsuarioX, string IdentifCliente)
    {
        // Same credential header as in the other remote constructor, built before any field is
        // assigned.
        SyraNor.wsTalsaRia.AutenticaWs oWS = new SyraNor.wsTalsaRia.AutenticaWs();
        oWS.Usuario = UsuarioX;
        oWS.Senha = Senha;
        oWS.Controle = Controle;
        oWS.ApplicationName = ApplicationName;

        _Empresa = Empresa;
        _Usuario = Usuario;
        _dtIni = DtIni;
        _dtFin = DtFin;
        _RpsIni = RpsIni;
        _RpsFin = RpsFin;
        _StringConexao = StringConexao;
        _Efetuado = false;
        _Registro = false;
        _UrlWebService = UrlWebService;
        _UsuarioX = UsuarioX;
        _Senha = Senha;
        _Controle = Controle;
        _ApplicationName = ApplicationName;
        _IdentifCliente = IdentifCliente;

        oComplementos = new SyraNor.wsTalsaRia.wsTalsaRia();
        oComplementos.Url = UrlWebService + "wsTalsaRia.asmx";
        oComplementos.AutenticaWsValue = oWS;

        // Passes the range filters, the remote credentials and the client identifier to
        // NotasFiscaisNfse in one call.
        _Notas = new NotasFiscaisNfse(_Empresa, _dtIni, _dtFin, _RpsIni, _RpsFin, _Cod_Ibge, _Usuario, _StringConexao, this, UrlWebService, _Senha, _Controle, _ApplicationName, _UsuarioX, _IdentifCliente);
        _DtEmpresa = _Notas.EmpresaNfse_Lista();
        _MunicipioNfe = new MunicipioNfe();

        oMunicipio = _MunicipioNfe.Le_Municipio(_Cod_Ibge.Value);
        if (oMunicipio == null)
            throw new Exception("Não é possível exportar os dados para o município da empresa.");
    }

    /// <summary>
    /// Método que inicia o processo de geração do XML de acordo com o município
    /// </summary>
    public string Gerar_Nfse()
    {
        //Se não foi definido o município, retorna o erro.
        if (oMunicipio == null)
            return "Não é possível exportar os dados para o município da empresa.";

        // Text returned to the caller: the provider's reply, or a fixed message when there are no
        // rows or the provider is not supported.
        string sRetorno = string.Empty;
        try
        {
            #region Consultar NFSe

            // The RPS data comes from the local database when no companion URL is set, and from
            // the companion service with the same filters otherwise.
            if (string.IsNullOrWhiteSpace(_UrlWebService))
                _Ds = _Notas.NotasFiscais_Lista();
            else
                _Ds = oComplementos.NotasFiscais_Lista(_Empresa, _RpsIni, _RpsFin, _dtIni, _dtFin, _Cod_Ibge, _Usuario, _IdentifCliente);

            // No RPS rows means nothing to send. _Registro is set and the method returns before
            // any provider is contacted. The finally block below still runs.
            if (_Ds.Tables[0].Rows.Count == 0)
            {
                _Registro = true;
                return "Nenhum registro encontrado.";
            }

            // A non-empty MensagemRPS_Prefeitura in the first row of table 4 is shown in a modal
            // box, which blocks until the user closes it, before the send goes on.
            if (_Ds.Tables[4].Rows.Count > 0 && _Ds.Tables[4].Rows[0]["MensagemRPS_Prefeitura"].ToString() != "")
            {
                MessageBox.Show(_Ds.Tables[4].Rows[0]["MensagemRPS_Prefeitura"].ToString());
            };
            #endregion

            #region WS GINFES (São Caetano do Sul-SP)

            // Dispatch on the provider code. Codes 1 to 5 and 50 to 59, excluding 54, have a
            // branch; any other code falls through to the error text.
            if (oMunicipio.Provedor == 1)
            {
                sRetorno = Gerar_Ginfes();
            }

            #endregion WS GINFES (São Caetano do Sul-SP)

            #region WS ISSNet Provedor ASP Online (Cuiabá-MT)

            else if (oMunicipio.Provedor == 2)
            {
                sRetorno = Gerar_IssNetOnline();
            }

            #endregion WS ISSNet Provedor ASP Online (Cuiabá-MT)

            #region WS SEMFAZ (Porto Alegre-RS)

            else if (oMunicipio.Provedor == 3)
            {
                sRetorno = Gerar_Semfaz();
            }

            #endregion WS SEMFAZ (Porto Alegre-RS)

            #region WS DSF (Fortaleza-CE)

            else if (oMunicipio.Provedor == 4)
            {
                sRetorno = Gerar_Dsf();
            }

            #endregion WS DSF (Fortaleza-CE)

            #region WS SEFAZ (Porto Alegre-RS)

            else if (oMunicipio.Provedor == 5)
            {
                sRetorno = Gerar_Sefaz_RS();
            }

            #endregion WS SEFAZ (Porto Alegre-RS)

            #region WS Belo Horizonte

            else if (oMunicipio.Provedor == 50)
            {
                sRetorno = Gerar_BeloHorizonte();
            }

            #endregion WS Belo Horizonte

            #region WS E-Transparencia (Tabão da Serra-SP)

            else if (oMunicipio.Provedor == 51)
            {
                sRetorno = Gerar_TaboaoDaSerra();
            }

            #endregion WS E-Transparencia (Tabão da Serra-SP)

            #region WS Salvador

            else if (oMunicipio.Provedor == 52)
            {
                sRetorno = Gerar_Salvador();
            }

            #endregion WS Salvador

            #region WS ISSNet Governo Digital (São Paulo-SP) e NF Paulistana (São Paulo-SP)

            else if (oMunicipio.Provedor == 53)
            {
                sRetorno = Gerar_SaoPaulo();
            }

            #endregion WS ISSNet Governo Digital (São Paulo-SP) e NF Paulistana (São Paulo-SP)

            #region WS Limeira-SP

            else if (oMunicipio.Provedor == 55)
            {
                sRetorno = Gerar_LimeiraSP();
            }

            #endregion WS Limeira-SP

            #region WS Vitoria-ES

            else if (oMunicipio.Provedor == 56)
            {
                sRetorno = Gerar_VitoriaES();
            }

            #endregion WS Vitoria-ES

            #region WS Belém-PA

            else if (oMunicipio.Provedor == 57)
            {
                sRetorno = Gerar_BelemPA();
            }

            #endregion WS Belém-PA

            #region WS Fortaleza-CE

            else if (oMunicipio.Provedor == 58)
            {
                sRetorno = Gerar_FortalezaCE();
            }

            #endregion WS Fortaleza-CE

            #region WS São Luiz-MA

            else if (oMunicipio.Provedor == 59)
            {
                sRetorno = Gerar_BelemPA();
            }

            #endregion WS São Luiz-MA

            else
                sRetorno = "Não é possível exportar os dados para o município da empresa.";


            // Replies containing these provider error codes become exceptions. For example, a
            // reply that contains "E315" anywhere surfaces as the fixed unavailability message
            // rather than being returned as text.
            if (sRetorno.Contains("E315"))
                throw (new Exception("No momento o WebService da prefeitura está indisponível. (Código: E315)"));


            if (sRetorno.Contains("E172"))
                throw (new Exception("O documento que realizou a assinatura do lote de RPS não possui autorização para realizar esse serviço. (Código: E172)"));


            //Lote Efetuado 
            if (_Efetuado && oMunicipio.Provedor != 3 && oMunicipio.Provedor != 53 && oMunicipio.Provedor != 4 && oMunicipio.Provedor != 57)
            {
                // Batch bookkeeping runs only when the provider call set _Efetuado and the
                // provider is not 3, 4, 53 or 57. The last batch number is updated locally or
                // through the companion service.
                if (String.IsNullOrEmpty(_UrlWebService))
                    AtualizarUltLote();
                else
                    oComplementos.AtualizarUltLote(_Empresa, _Lote, _IdentifCliente, _Usuario);

                // GravarLoteRps runs before GravarIDloteRps, and both run after the last batch
                // number has been updated.
                GravarLoteRps();
                GravarIDloteRps();
            }
            return sRetorno;
        }
        catch (Exception ex)
        {
            // Every failure, including the E315 and E172 ones above, is rethrown as a new
            // Exception that carries only the message text; the original type and stack trace are
            // dropped.
            throw new Exception(ex.Message);
        }
        finally
        {
            // Runs on every exit, including the early "no records" return, so each call starts
            // without a certificate.
            _Certificado = null;
        }
    }

    /// <summary>
    /// Método que consulta LOTE RPS
    /// </summary>
    public string Consultar_InfoRps(string protocolo)
    {
        //Se não foi definido o município, retorna o erro.
        if (oMunicipio == null)
            return "Não é possível consultar os dados das RPS para o município da empresa.";

        // The provider's reply, or a fixed message for a provider code that has no query branch.
        string sRetorno = string.Empty;
        try
        {
            // Cleared so that a success left over from an earlier call is not read after this
            // query.
            _Efetuado = false;

            #region WS GINFES (São Caetano do Sul-SP)
            // Providers 3 and 53 have no branch here. VerificarLotesPendentes avoids calling this
            // method for provider 3 by setting the status directly.
            if (oMunicipio.Provedor == 1)
                sRetorno = ConsultarInfoRps_Ginfes(protocolo);
            #endregion WS GINFES (São Caetano do Sul-SP)

            #region WS ISSNet Provedor ASP Online (Cuiabá-MT)
            else if (oMunicipio.Provedor == 2)
                sRetorno = ConsultarInfoRps_IssNetOnline(protocolo);
            #endregion WS ISSNet Provedor ASP Online (Cuiabá-MT)

            #region WS DSF (Fortaleza-CE)
            else if (oMunicipio.Provedor == 4)
                sRetorno = ConsultarInfoRps_Dsf(protocolo);
            #endregion WS DSF (Fortaleza-CE)

            #region WS SEFAZ (Porto Alegre-RS)
            else if (oMunicipio.Provedor == 5)
                sRetorno = ConsultarInfoRps_SefazRS(protocolo);
            #endregion WS SEFAZ (Porto Alegre-RS)

            #region WS Belo Horizonte
            else if (oMunicipio.Provedor == 50)
                sRetorno = ConsultarInfoRps_Bh(protocolo); //Método ConsultarLoteRps
            #endregion WS Belo Horizonte

            #region WS Vitória-ES
            else if (oMunicipio.Provedor == 56)
                sRetorno = ConsultarInfoRps_VitoriaES(protocolo); //Método CONSULTAR RPS
            #endregion WS Vitória-ES
            //Belém do Pará
            else if (oMunicipio.Provedor == 57)
                sRetorno = ConsultarInfoRps_BelemPA(protocolo);

            #region WS Fortaleza-CE

            else if (oMunicipio.Provedor == 58)
                sRetorno = ConsultarInfoRps_FortalezaCE(protocolo);

            #endregion WS FortalezaCE

            #region WS Sorocaba-SP

            else if (oMunicipio.Provedor == 59)
                sRetorno = ConsultarInfoRps_SorocabaSP(protocolo);

            #endregion WS SorocabaSP

            else
                sRetorno = "Não é possível consultar os dados das RPS para o município da empresa.";
            // Only E315 is turned into an exception here. Without a catch block, exceptions from
            // the provider methods reach the caller unchanged.
            if (sRetorno.Contains("E315"))
                throw (new Exception("No momento o WebService da prefeitura está indisponível. (Código: E315)"));
            // The reply is returned to the caller as it is when no E315 was found.
            return sRetorno;

        }
        finally
        {
            //Quando Provedor Belo Horizonte não zera o certificado, pois o certificado será utilizado 
            //no método Consultar_RpsNfse
            if (oMunicipio.Provedor != 50)
                _Certificado = null;
        }
    }

    /// <summary>
    /// Método que consulta NFSE
    /// </summary>
    public string Consultar_RpsNfse(string protocolo)
    {
        //Se não foi definido o município, retorna o erro.
        if (oMunicipio == null)
            return "Não é possível consultar as NFSe's para o município da empresa.";

        // The provider's reply, or a fixed message for a provider code that has no branch here.
        string sRetorno = string.Empty;
        try
        {
            // Reset before the query so that callers such as VerificarLotesPendentes read only
            // this call's result.
            _Efetuado = false;
            #region WS GINFES (São Caetano do Sul-SP)
            // Only providers 1, 2, 50, 56 and 58 have an NFSe query. Any other code gets the error
            // text, and _Efetuado stays false.
            if (oMunicipio.Provedor == 1)
            {
                sRetorno = ConsultarRpsNfse_Ginfes(protocolo);
            }
            #endregion WS GINFES (São Caetano do Sul-SP)

            #region WS ISSNet Provedor ASP Online (Cuiabá-MT)
            else if (oMunicipio.Provedor == 2)
            {
                sRetorno = ConsultarRpsNfse_IssNetOnline(protocolo);
            }
            #endregion WS ISSNet Provedor ASP Online (Cuiabá-MT)

            #region WS Belo Horizonte
            else if (oMunicipio.Provedor == 50)
            {
                sRetorno = ConsultarRpsNfse_Bh(protocolo);
            }
            #endregion WS Belo Horizonte

            #region WS Vitoria-ES
            else if (oMunicipio.Provedor == 56)
            {
                sRetorno = ConsultarRpsNfse_VitoriaES(protocolo);
            }
            #endregion WS Vitoria-ES

            #region WS Fortaleza-CE
            else if (oMunicipio.Provedor == 58)
            {
                sRetorno = ConsultarRpsNfse_FortalezaCE(protocolo);
            }
            #endregion WS Fortaleza-CE

            else
                sRetorno = "Não é possível consultar as NFSe's para o município da empresa.";


            // The same two error codes as in Gerar_Nfse are turned into exceptions.
            if (sRetorno.Contains("E315"))
                throw (new Exception("No momento o WebService da prefeitura está indisponível. (Código: E315)"));


            if (sRetorno.Contains("E172"))
                throw (new Exception("O documento que realizou a assinatura do lote de RPS não possui autorização para realizar esse serviço. (Código: E172)"));


            return sRetorno;

        }
        finally
        {
            // Cleared on every exit, including for provider 50, which Consultar_InfoRps leaves
            // loaded for this call.
            _Certificado = null;
        }
    }

    /// <summary>
    /// Método que verifica se o lote do RPS foi tratado pela prefeitura
    /// </summary>
    public string VerificarLotesPendentes()
    {
        //por padrão irá consultar lotes
        return VerificarLotesPendentes(false);
    }

    /// <summary>
    /// Método que verifica se o lote do RPS foi tratado pela prefeitura
    /// </summary>
    public string VerificarLotesPendentes(bool bGerado)
    {
        // Provider 59 returns a fixed message immediately: the invoices are obtained when the
        // batch is sent.
        if (oMunicipio.Provedor == 59)
            return "Método não disponível. O retorno das NFSe recebidas é obtido no envio do lote RPS.";

        // Bytes of the parsed reply, stored with the batch by LotesRps_Alterar. It starts as null
        // and is set only where a reply is parsed.
        Byte[] XML = null;
        String sProtocolo = String.Empty;
        LotesRps oLoteRps = null;

        // The batch store uses the connection string or the companion credentials, following the
        // same blank-URL rule as the rest of the class.
        if (String.IsNullOrWhiteSpace(_UrlWebService))
            oLoteRps = new LotesRps(_StringConexao);
        else
            oLoteRps = new LotesRps(_UrlWebService, _UsuarioX, _Senha, _Controle, _ApplicationName, _IdentifCliente);

        // With bGerado true, the reply of the send just made is parsed directly instead of
        // querying the pending batches.
        if (bGerado)
        {
            XmlDocument oXml = new XmlDocument();
            // LoadXml throws if _RetornoWebService is null or not well-formed XML.
            oXml.LoadXml(_RetornoWebService);
            using (MemoryStream stream = new MemoryStream())
            {
                oXml.Save(stream);
                XML = stream.ToArray();
            }

            // The same five columns are rebuilt in the query path below, and the parsers fill them
            // by these names.
            _DtNfse = new System.Data.DataTable();
            _DtNfse.Columns.Add("empresa");
            _DtNfse.Columns.Add("rps");
            _DtNfse.Columns.Add("nfse");
            _DtNfse.Columns.Add("cod_verificacao");
            _DtNfse.Columns.Add("data_emissao");

            // Only providers 3 and 53 have a parse step here. For any other provider _DtNfse stays
            // empty, nothing is saved, and GravarIDloteRps still runs.
            if (oMunicipio.Provedor == 3)
            {
                //Percorre o XML de retorno e guarda as informações das notas e seus respectivos rps no DataTable _DtNfse
                BuscaReferenciaXml_Padrao(oXml.DocumentElement, "CompNfse");
            }
            #region SAO PAULO

            else if (oMunicipio.Provedor == 53)
            {
                //Percorre o XML de retorno e guarda as informações das notas e seus respectivos rps no DataTable _DtNfse
                BuscaReferenciaXml_Padrao(oXml.DocumentElement, "ChaveNFeRPS");
            }


            #endregion SAO PAULO

            // Each parsed row is saved with its date converted by Convert.ToDateTime and written
            // back as text. An empty or unparsable data_emissao throws FormatException.
            foreach (DataRow oRowNfse in _DtNfse.Rows)
            {
                if (String.IsNullOrWhiteSpace(_UrlWebService))
                    _Notas.GravarInfoNfse(_Empresa.ToString(), oRowNfse["rps"].ToString(), oRowNfse["nfse"].ToString(), oRowNfse["cod_verificacao"].ToString(), Convert.ToDateTime(oRowNfse["data_emissao"].ToString()).ToString());
                else
                    oComplementos.GravarInfoNfse(_Empresa.ToString(), oRowNfse["rps"].ToString(), oRowNfse["nfse"].ToString(), oRowNfse["cod_verificacao"].ToString(), Convert.ToDateTime(oRowNfse["data_emissao"].ToString()).ToString(), string.Empty, _IdentifCliente, _Usuario);

            }
            // The batch id is recorded after the invoice rows are saved, and an empty string
            // signals that the send path finished.
            GravarIDloteRps();
            return string.Empty;
        }
        else
        {
            // Lists the pending batches and returns "0" when there are none. The table is disposed
            // when the loop ends.
            using (DataTable oDt = oLoteRps.LotesRps_ListaPendentes(_Empresa))
            {
                if (oDt.Rows.Count == 0)
                    return "0";

                foreach (System.Data.DataRow oRow in oDt.Rows)
                {
                    // Each pending row supplies the protocol to query, the batch id used for the
                    // updates, and the cod_dimob value.
                    sProtocolo = Convert.ToString(oRow["protocolo"]);
                    _LoteId = Convert.ToInt32(oRow["id"]);
                    _codCidadeDimob = Convert.ToUInt32(oRow["cod_dimob"]);

                    string strRetornoWS = string.Empty;

                    // Provider 3 skips the query, and every pending batch takes the status-4
                    // branch below.
                    if (oMunicipio.Provedor == 3)
                        _SituacaoRps = "4";
                    else
                        strRetornoWS = Consultar_InfoRps(sProtocolo);

                    //Outro provedor deve retornar a situação, como foi feito em Porto Alegre com o DESIF, para mantar
                    //o padrão aqui apenas copiar o trecho que atende o provedor

                    if (oMunicipio.Provedor == 4 || oMunicipio.Provedor == 5) return strRetornoWS;

                    // Providers 4 and 5 have already returned above with the first batch's reply.
                    // For the others, a blank status records the batch as 2 with _DescricaoErro
                    // and no XML.
                    if (string.IsNullOrWhiteSpace(_SituacaoRps))
                    {
                        oLoteRps.LotesRps_Alterar(_LoteId, 2, _DescricaoErro, null);
                    }
                    else
                    {
                        // Status "3": providers other than 51 and 2 first run the NFSe query, then
                        // the protocol is removed from the batch's RPS through the local or remote
                        // path.
                        if (_SituacaoRps == "3")
                        {
                            if ((oMunicipio.Provedor != 51) && (oMunicipio.Provedor != 2)) 
                                Consultar_RpsNfse(sProtocolo);

                            if (string.IsNullOrWhiteSpace(_UrlWebService))
                                _Notas.RetirarProtocoloRps(_LoteId.ToString());
                            else
                                oComplementos.RetirarProtocoloRps(_LoteId.ToString(), "", _IdentifCliente, _Usuario);

                        }
                        else if (_SituacaoRps == "4")
                        {
                            String sPath = Path.GetTempPath();
                            sPath += "teste_nfe";

                            if (!Directory.Exists(sPath))
                            {
                                Directory.CreateDirectory(sPath);
                            }
                            // Status "4": the NFSe query runs, and its reply in _RetornoWebService
                            // is parsed when the query succeeded.
                            Consultar_RpsNfse(sProtocolo);

                            // Provider 51's reply is parsed even when _Efetuado stays false, so
                            // that the note numbers are still saved.
                            if (_Efetuado || oMunicipio.Provedor == 51)  //Adicionando Depois para salvar o número da nota no banco de dados.
                            {
                                XmlDocument oXml = new XmlDocument();
                                oXml.LoadXml(_RetornoWebService);
                                using (MemoryStream stream = new MemoryStream())
                                {
                                    oXml.Save(stream);
                                    XML = stream.ToArray();
                                }
                               
                                _DtNfse = new System.Data.DataTable();
                                _DtNfse.Columns.Add("empresa");
                                _DtNfse.Columns.Add("rps");
                                _DtNfse.Columns.Add("nfse");
                                _DtNfse.Columns.Add("cod_verificacao");
                                _DtNfse.Columns.Add("data_emissao");

                                // Provider 51 replies use the XML_Notas layout. The other
                                // providers are searched from CompNfse.
                                if (oMunicipio.Provedor != 51)
                                    //Percorre o XML de retorno e guarda as informações das notas e seus respectivos rps no DataTable _DtNfse
                                    BuscaReferenciaXml_Padrao(oXml.DocumentElement, "CompNfse");
                                else
                                    BuscaReferenciaXml_ETransparencia(oXml.DocumentElement, "XML_Notas");

                                // Saves the rows exactly as the send path above does, with the
                                // same date conversion rule.
                                foreach (DataRow oRowNfse in _DtNfse.Rows)
                                {
                                    if (String.IsNullOrWhiteSpace(_UrlWebService))
                                        _Notas.GravarInfoNfse(_Empresa.ToString(), oRowNfse["rps"].ToString(), oRowNfse["nfse"].ToString(), oRowNfse["cod_verificacao"].ToString(), Convert.ToDateTime(oRowNfse["data_emissao"].ToString()).ToString());
                                    else
                                        oComplementos.GravarInfoNfse(_Empresa.ToString(), oRowNfse["rps"].ToString(), oRowNfse["nfse"].ToString(), oRowNfse["cod_verificacao"].ToString(), Convert.ToDateTime(oRowNfse["data_emissao"].ToString()).ToString(), string.Empty, _IdentifCliente, _Usuario);
                                }
                            }
                        }

                        if (oMunicipio.Provedor != 4)
                        {
                            // Stores the numeric status, the error text, and the XML bytes. XML
                            // holds the bytes from the status-4 branch when that branch ran;
                            // otherwise it keeps its earlier value, which is null for the first
                            // batch.
                            oLoteRps.LotesRps_Alterar(_LoteId, Convert.ToInt32(_SituacaoRps), _DescricaoErro, XML);
                        }
                    }
                }
            }
        }
        // The query path returns an empty string after every pending batch has been handled.
        return string.Empty;
    }

    /// <summary>
    /// Método que percorre os nós do XML de Retorno do lote de RPS efetuado e grava na DataTable o Nro das NFSe geradas, o Nro da RPS, 
    /// o Código de Verificação e a Data de Emissão para imediata atualização no banco de dados
    /// </summary>
    protected XmlNode BuscaReferenciaXml_Padrao(XmlNode node, string NodeName)
    {
        // Captured before the name test, so a DataEnvioLote node anywhere in the walk sets the
        // date once. Only rows created after it is seen receive that date.
        if (String.IsNullOrWhiteSpace(_sData_SaoPaulo) && FuncoesXml.LimpaTag(node.Name) == "DataEnvioLote")
        {
            _sData_SaoPaulo = node.InnerText;
        }

        XmlNode xReturn;
        // When a node's name, after FuncoesXml.LimpaTag, equals NodeName, container names start a
        // new search inside that node for the next level: CompNfse, Nfse, InfNfse,
        // IdentificacaoRps; protNFe, infProt; ListaNFSe, ConsultaNFSe; ChavesNFSeRPS,
        // ChaveNFSeRPS.
        if (FuncoesXml.LimpaTag(node.Name) == NodeName)
        {
            if (NodeName == "CompNfse")
            {
                BuscaReferenciaXml_Padrao(node, "Nfse");
            }
            else if (NodeName == "protNFe")
            {
                BuscaReferenciaXml_Padrao(node, "infProt");
            }
            else if (NodeName == "Nfse")
            {
                BuscaReferenciaXml_Padrao(node, "InfNfse");
            }
            else if (NodeName == "ListaNFSe")
            {
                BuscaReferenciaXml_Padrao(node, "ConsultaNFSe");
            }
            else if (NodeName == "ChavesNFSeRPS")
            {
                BuscaReferenciaXml_Padrao(node, "ChaveNFSeRPS");
            }
            else if (NodeName == "InfNfse")
            {
                // A new row takes Numero, CodigoVerificacao and DataEmissao from the direct
                // children of InfNfse. For example, Numero 12 under InfNfse and Numero 5 under its
                // IdentificacaoRps give nfse 12 and rps 5.
                _RowNfse = _DtNfse.NewRow();
                _RowNfse["empresa"] = _Empresa.ToString();
                foreach (XmlNode oNode in node.ChildNodes)
                {
                    if (FuncoesXml.LimpaTag(oNode.Name) == "Numero")
                        _RowNfse["nfse"] = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "CodigoVerificacao")
                        _RowNfse["cod_verificacao"] = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "DataEmissao")
                        _RowNfse["data_emissao"] = oNode.InnerText;
                }
                // The row is appended only by the IdentificacaoRps branch, so an InfNfse with no
                // IdentificacaoRps beneath it adds no row.
                BuscaReferenciaXml_Padrao(node, "IdentificacaoRps");
            }
            else if (NodeName == "IdentificacaoRps")
            {
                foreach (XmlNode oNode in node.ChildNodes)
                {
                    if (FuncoesXml.LimpaTag(oNode.Name) == "Numero")
                    {
                        _RowNfse["rps"] = oNode.InnerText;
                    }
                }
                // Completes the row started by the enclosing InfNfse call and appends it to
                // _DtNfse.
                _DtNfse.Rows.Add(_RowNfse);
            }
            else if (NodeName == "infProt")
            {
                // infProt children supply the status code, the reason, the access key, the receipt
                // time and the protocol number.
                string sStatus = string.Empty;
                string sMotivo = string.Empty;
                string sChaveNFe = string.Empty;
                string sData = string.Empty;
                string sProtocolo = string.Empty;


                foreach (XmlNode oNode in node.ChildNodes)
                {
                    if (FuncoesXml.LimpaTag(oNode.Name) == "cStat")
                        sStatus = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "xMotivo")
                        sMotivo = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "chNFe")
                        sChaveNFe = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "dhRecbto")
                        sData = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "nProt")
                        sProtocolo = oNode.InnerText;
                }
                // Status 100 or 104 counts as success. In the 44-digit access key, Substring(25,
                // 9) takes the 9-digit invoice number, which fills both rps and nfse. A key
                // shorter than 34 characters throws.
                if (sStatus == "104" || sStatus == "100")
                {
                    _RowNfse = _DtNfse.NewRow();
                    _RowNfse["empresa"] = _Empresa.ToString();
                    _RowNfse["rps"] = sChaveNFe.Substring(25, 9);
                    _RowNfse["nfse"] = sChaveNFe.Substring(25, 9);
                    _RowNfse["cod_verificacao"] = sChaveNFe;
                    _RowNfse["data_emissao"] = sData;
                    _RowNfse["protocolo_autorizacao"] = sProtocolo;
                    _DtNfse.Rows.Add(_RowNfse);
                }
                else
                {
                    // Any other status goes to the rejected table with the status code and reason.
                    _RowNfseNaoProcessadas = _DtNfseNaoProcessadas.NewRow();
                    _RowNfseNaoProcessadas["empresa"] = _Empresa.ToString();
                    _RowNfseNaoProcessadas["rps"] = sChaveNFe.Substring(25, 9);
                    _RowNfseNaoProcessadas["erro"] = sStatus;
                    _RowNfseNaoProcessadas["descricao"] = sMotivo;
                    _DtNfseNaoProcessadas.Rows.Add(_RowNfseNaoProcessadas);
                }
            }
            else if (NodeName == "ConsultaNFSe")
            {
                // A ConsultaNFSe node yields one row from its direct children NumeroRPS,
                // NumeroNFe, CodigoVerificacao and DataEmissaoRPS.
                _RowNfse = _DtNfse.NewRow();
                _RowNfse["empresa"] = _Empresa.ToString();
                foreach (XmlNode oNode in node.ChildNodes)
                {
                    if (FuncoesXml.LimpaTag(oNode.Name) == "NumeroRPS")
                        _RowNfse["rps"] = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "NumeroNFe")
                        _RowNfse["nfse"] = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "CodigoVerificacao")
                        _RowNfse["cod_verificacao"] = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "DataEmissaoRPS")
                        _RowNfse["data_emissao"] = oNode.InnerText;
                }
                _DtNfse.Rows.Add(_RowNfse);
            }
            else if (NodeName == "ChaveNFeRPS" || NodeName == "ChaveNFSeRPS")
            {
                // The invoice number and verification code come from the ChaveNFe children, the
                // RPS number from ChaveRPS, and the date from _sData_SaoPaulo.
                _RowNfse = _DtNfse.NewRow();
                _RowNfse["empresa"] = _Empresa.ToString();
                _RowNfse["data_emissao"] = _sData_SaoPaulo;
                foreach (XmlNode oNode in node.ChildNodes)
                {

                    if (FuncoesXml.LimpaTag(oNode.Name) == "ChaveNFe")
                    {
                        foreach (XmlNode oNodeNFe in oNode.ChildNodes)
                        {
                            if (FuncoesXml.LimpaTag(oNodeNFe.Name) == "NumeroNFe")
                                _RowNfse["nfse"] = oNodeNFe.InnerText;
                            else if (FuncoesXml.LimpaTag(oNodeNFe.Name) == "CodigoVerificacao")
                                _RowNfse["cod_verificacao"] = oNodeNFe.InnerText;
                        }
                    }
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "ChaveRPS")
                    {
                        foreach (XmlNode oNodeRPS in oNode.ChildNodes)
                        {
                            if (FuncoesXml.LimpaTag(oNodeRPS.Name) == "NumeroRPS")
                                _RowNfse["rps"] = oNodeRPS.InnerText;
                        }
                    }
                }
                _DtNfse.Rows.Add(_RowNfse);
            }
        }
        // Leaf nodes end that branch of the walk.
        if (node.ChildNodes.Count == 0)
        {
            return null;
        }

        // Every child is searched again with the caller's NodeName, including those of a node that
        // just matched, so repeated entries at any depth each produce a row. The data collected
        // goes to the tables; callers in this class ignore the returned node.
        foreach (XmlNode oNode in node.ChildNodes)
        {
            xReturn = BuscaReferenciaXml_Padrao(oNode, NodeName);
            if (xReturn != null)
            {
                return xReturn;
            }
        }
        return null;
    }

    /// <summary>
    /// Método que percorre os nós do XML de Retorno do lote de RPS efetuado e grava na DataTable o Nro das NFSe geradas, o Nro da RPS, 
    /// o Código de Verificação e a Data de Emissão para imediata atualização no banco de dados
    /// </summary>
    protected XmlNode BuscaReferenciaXml_ETransparencia(XmlNode node, string NodeName)
    {
        // Same recursive scheme as BuscaReferenciaXml_Padrao, for the XML_Notas, Reg20, Reg20Item
        // layout.
        XmlNode xReturn;
        // Names are compared after FuncoesXml.LimpaTag, and a match on a container name starts a
        // search for the next level inside it.
        if (FuncoesXml.LimpaTag(node.Name) == NodeName)
        {
            if (NodeName == "XML_Notas")
            {
                BuscaReferenciaXml_ETransparencia(node, "Reg20");
            }
            else if (NodeName == "Reg20")
            {
                BuscaReferenciaXml_ETransparencia(node, "Reg20Item");
            }
            else if (NodeName == "Reg20Item")
            {
                // Each Reg20Item yields one row from its direct children NumNf, CodVernf,
                // DtHrGerNf and NumRps.
                _RowNfse = _DtNfse.NewRow();
                _RowNfse["empresa"] = _Empresa.ToString();
                foreach (XmlNode oNode in node.ChildNodes)
                {
                    if (FuncoesXml.LimpaTag(oNode.Name) == "NumNf")
                        _RowNfse["nfse"] = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "CodVernf")
                        _RowNfse["cod_verificacao"] = oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "DtHrGerNf")
                        _RowNfse["data_emissao"] = _RowNfse["data_emissao"]?.ToString() + oNode.InnerText;
                    else if (FuncoesXml.LimpaTag(oNode.Name) == "NumRps")
                        _RowNfse["rps"] = oNode.InnerText;
                }
                _DtNfse.Rows.Add(_RowNfse);
            }
        }
        // Leaf nodes end that branch of the walk.
        if (node.ChildNodes.Count == 0)
        {
            return null;
        }

        // Children are searched with the same NodeName, so every Reg20Item at any depth under the
        // start node adds a row.
        foreach (XmlNode oNode in node.ChildNodes)
        {
            xReturn = BuscaReferenciaXml_ETransparencia(oNode, NodeName);
            if (xReturn != null)
            {
                return xReturn;
            }
        }
        return null;
    }
}
