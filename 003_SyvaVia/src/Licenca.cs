/*
 * Loads, checks and stores a product licence kept as encrypted entries in a parameter store.
 * Licenca builds its key names from a system code and a machine identity, and LeLicenca decrypts
 * the stored entries into fields. Ativacao compares a typed licensee and key with the loaded ones,
 * then Validacao asks the licensing web service and writes the result back through Salva. Because
 * activation reads what LeLicenca loaded, LeLicenca has to run before Ativacao or VerificaExpirou.
 * When an ADM code is present, the loaded state is also copied into the shared
 * GoLicencaColecao.Licencas entry for that code.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Web;
using DALTelmerix;
using SyvaVia;
using GoStorage;
using System.Data.Common;
using System.Net.NetworkInformation;

/// <summary>
/// Holds one system's licence state in memory. Nothing is read by the constructors, so every field
/// keeps its default until LeLicenca runs, and changes reach storage only through Salva.
/// </summary>
public class Licenca
{
    #region Declaração de variaveis de serviços Web

    /// <summary>
    /// Created lazily on first use and then kept for the life of the instance. Its URL is taken
    /// from appSettings when that key is present.
    /// </summary>
    private SyvaVia.wsgosoft.WsLicenca _WsLicenca;
    /// <summary>
    /// Update-check client, created lazily by VerificaAtualizacaoPendente, with its URL taken from
    /// the "wsgosoft.wsatualizacao" setting when present.
    /// </summary>
    private SyvaVia.pribelia.WsAtualizacao _WsAtualizacao;

    #endregion

    #region Declaração de variaveis locais

    /// <summary>
    /// Parameter store used by every read and write. Inicia builds it from the connection string
    /// when one was given, otherwise with the default constructor.
    /// </summary>
    private ParamSistema _Param;
    /// <summary>
    /// Scratch list reused by both reads in LeLicenca. It holds alternating key and value entries.
    /// </summary>
    private System.Collections.ArrayList _Array;
    /// <summary>
    /// System code that makes up the per-system and per-machine key names, and the system passed to
    /// the web services.
    /// </summary>
    private int _Sistema;
    private int _CodigoLicencaADM, _CodigoLicenca, _CodigoCliente;
    /// <summary>
    /// Licence expiry. The sentinel date that VerificaExpirou compares against means the licence
    /// never expires.
    /// </summary>
    private DateTime _Expirou;
    /// <summary>
    /// Computed once per process, when the class is first used, and shared by all instances. Every
    /// per-machine key and every web service call sends it.
    /// </summary>
    private static readonly string _identificacaoServidor = GetIdentificacaoServidor();
    /// <summary>
    /// End of the offline grace period for validation. It holds the sentinel date while no grace
    /// period is running, and VerificaExpiraValidacao sets and checks it.
    /// </summary>
    private DateTime _ExpiraValidacao;
    private int _Carteira, _CarteiraUnidade;
    private decimal _ClienteCNPJ_CPF;
    private bool _Ativado;
    /// <summary>
    /// Next validation date, returned by the web service in RenovaPeriodoVerificacao and stored
    /// day-first.
    /// </summary>
    private DateTime _Periodo;
    private bool _Servidor;
    /// <summary>
    /// Evaluation date taken from an "@" key in Ativacao. VerificaCodigoAvaliacao uses it to extend
    /// the expiry.
    /// </summary>
    private DateTime _DataAvaliacao;
    private bool _SessaoDireito;
    /// <summary>
    /// Day-first culture used to parse every stored date. Salva writes dates as dd/MM/yyyy, so
    /// parsing has to use the same order.
    /// </summary>
    private static readonly System.Globalization.CultureInfo _ptBrCulture = new System.Globalization.CultureInfo("pt-BR");

    private int _Telmerix_Contrato;

    /// <summary>
    /// Product flags read under SyvaViaADM in LeLicenca and set from the web service in Validacao.
    /// The public properties of the same names do not read them.
    /// </summary>
    private bool _Folhaweb;
    private bool _Condominioweb;
    private bool _Imovelweb;
    private bool _Imoveldesk;
    private bool _Contabilidadeweb;
    private bool _Contabilidadedesk;
    private bool _Notasfiscaisweb;
    private bool _Conciliacaoweb;
    private bool _Caixaweb;
    private bool _Captacao;
    private bool _Gosatiweb;
    private bool _TemAtualizacao;

    /// <summary>
    /// Parameter key names. All of them stay empty until Inicia fills them in during construction.
    /// </summary>
    private string _chaveIDLicencaADM = string.Empty;
    private string _chaveIDLicenca = string.Empty;
    private string _chaveLicenca  = string.Empty;   
    private string _chaveChave    = string.Empty;
    private string _chaveExpirou  = string.Empty;
    private string _chaveCarteira = string.Empty;
    private string _chaveCarteiraUnidade = string.Empty;
    private string _chaveAtivado  = string.Empty;
    private string _chavePeriodo  = string.Empty;
    private string _chaveCodigoCliente = string.Empty;
    private string _chaveServidor = string.Empty;
    private string _chaveExpiraValidacao = string.Empty;
    private string _chaveSessaoDireito = string.Empty;
    private string _chaveVersao = string.Empty;
    private string _chaveAtualizadoEm = string.Empty;
    private string _chaveVersaoDataBase = string.Empty;
    private string _chaveDataCacheControleDoctos = string.Empty;
    private string _chaveDataCacheControleDoctosGP = string.Empty;
    private string _chaveDataCacheeSocial = string.Empty;
    private string _chaveDataCacheReinf = string.Empty;
    private string _ChaveCliente_CNPJ_CPF = string.Empty;

    private string _chaveFolhaweb = string.Empty;
    private string _chaveCondominioweb = string.Empty;
    private string _chaveImovelweb = string.Empty;
    private string _chaveImoveldesk = string.Empty;
    private string _chaveContabilidadeweb = string.Empty;
    private string _chaveContabilidadedesk = string.Empty;
    private string _chaveNotasFiscaisWeb = string.Empty;
    private string _chaveConciliacaoweb = string.Empty;
    private string _chaveCaixaweb = string.Empty;
    private string _chaveCaptacao = string.Empty;
    private string _chaveGosatiweb = string.Empty;
    private string _chaveDataAtualizacao = string.Empty;
    private string _chaveEmpresasWS = string.Empty;
    private string _chaveFuncoesEmpresasWS = string.Empty;
    private string _chaveFuncionalidades = string.Empty;
    private string _chaveTemAtualizacao = string.Empty;
    private string _chaveVersaoNova = string.Empty;
    private string _chaveContrato = string.Empty;

    /// <summary>
    /// Licensee name as stored. When it is empty, Ativacao and VerificaExpirou treat the licence as
    /// absent.
    /// </summary>
    private string _Licenca  = string.Empty;   
    private string _Chave    = string.Empty;
    /// <summary>
    /// Access token obtained in Validacao. RenovaPeriodoVerificacao reuses it, so it is only valid
    /// after Validacao has requested it.
    /// </summary>
    private string _Token   = string.Empty;
    /// <summary>
    /// Rearranged tail of an evaluation key. Non-empty only after Ativacao has parsed an "@" key,
    /// and VerificaCodigoAvaliacao acts only in that case.
    /// </summary>
    private string _ChaveAvaliacao = string.Empty;
    private string _VersaoDataBase = string.Empty;
    private string _EmpresasWS = string.Empty;
    private string _FuncoesEmpresasWS = string.Empty;
    private string _Funcionalidades = string.Empty;



    private string _Versao = string.Empty;
    private string _NovaVersao = string.Empty;
    private string _StringConexao = string.Empty;
    /// <summary>
    /// These stay null until LeLicenca finds and parses the matching entry.
    /// </summary>
    private DateTime? _AtualizadoEm = null;
    private DateTime? _DataAtualizacao = null;
    private DateTime? _DataCacheControleDoctos = null;
    private DateTime? _DataCacheControleDoctosGP = null;
    private DateTime? _DataCacheeSocial = null;
    private DateTime? _DataCacheReinf = null;
    /// <summary>
    /// Retorna a versão do executável
    /// </summary>
    public string Versao
    {
        get { return _Versao; }
    }
    /// <summary>
    /// Retorna a última data de atualização do sistema 
    /// </summary>
    public DateTime? AtualizadoEm
    {
        get { return _AtualizadoEm; }
    }
    /// <summary>
    /// Retorna a data da próxima atualização
    /// </summary>
    public DateTime? DataAtualizacao
    {
        get { return _DataAtualizacao; }
    }

    /// <summary>
    /// Retorna a data da última verificação realizada para controle do cache de documentos
    /// </summary>
    public DateTime? DataCacheControleDoctos
    {
        get { return _DataCacheControleDoctos; }
    }

    /// <summary>
    /// Retorna a data da última verificação realizada para controle do cache de documentos do eSocial
    /// </summary>
    public DateTime? DataCacheeSocial
    {
        get { return _DataCacheeSocial; }
    }

    /// <summary>
    /// Retorna a data da última verificação realizada para controle do cache de documentos do Reinf
    /// </summary>
    public DateTime? DataCacheReinf
    {
        get { return _DataCacheReinf; }
    }

    /// <summary>
    /// Retorna o nome do servidor / data de instalação do sistema operacional
    /// </summary>
    public string IdentificacaoServidor
    {
        // Static, so the value is the same for every instance in the process, in the form machine
        // name, "@", then the install date as yyyyMMdd.
        get { return _identificacaoServidor; }
    }
    /// <summary>
    /// Retorna a versão do banco de dados
    /// </summary>
    public string VersaoDB
    {
        // Filled only by LeLicenca. Salva never writes it.
        get { return _VersaoDataBase; }
    }
    #endregion
    #region Coleção de Propriedades

    public int CodigoLicencaADM
    {
        get { return _CodigoLicencaADM; }
    }

    public int CodigoLicenca
    {
        get { return _CodigoLicenca; }
    }

    public int CodigoCliente
    {
        get { return _CodigoCliente; }
    }

    /// <summary>
    /// Licensee name as loaded, or as replaced by the name the service returns in Validacao.
    /// </summary>
    public string LicenciadoPara
    {
        get { return _Licenca; }
    }
    
    public string Chave
    {
        get { return _Chave; }
    }
        
    /// <summary>
    /// The sentinel date here means the licence never expires.
    /// </summary>
    public DateTime Expirou
    {
        get { return _Expirou; }
    }

    /// <summary>
    /// Holds the sentinel date while no offline grace period is running.
    /// </summary>
    public DateTime ExpiraValidacao
    {
        get { return _ExpiraValidacao; }
    }

    public int Carteira
    {
        get { return _Carteira; }
    }

    public int CarteiraUnidade
    {
        get { return _CarteiraUnidade; }
    }

    public Decimal ClienteCNPJ_CPF
    {
        get { return _ClienteCNPJ_CPF; }
    }

    /// <summary>
    /// Set through AtivacaoSistema, which always saves immediately.
    /// </summary>
    public bool LicencaAtivada
    {
        get { return _Ativado; }
    }

    /// <summary>
    /// Set true after a successful validation. It is cleared when the service returns status 4 or
    /// the offline grace period has run out.
    /// </summary>
    public bool ServidorAtivado
    {
        get { return _Servidor; }
    }

    public DateTime PeriodoVerificacao
    {
        get { return _Periodo; }
    }

    /// <summary>
    /// When true, VerificaExpiraValidacao never starts an offline grace period.
    /// </summary>
    public bool SessaoDireito
    {
        get { return _SessaoDireito; }
    }

    /// <summary>
    /// Builds a new LicencaFuncionalidades on each read and asks it about the "0001" entry. The
    /// fields of this instance are not involved.
    /// </summary>
    public bool Gominio
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Funcionalidade("0001");
        }
    }

    /// <summary>
    /// Like the properties that follow, each read asks a new LicencaFuncionalidades about the
    /// system with the matching TelmerixSystems code. The _Folhaweb field loaded here is not used.
    /// </summary>
    public bool Folhaweb
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Folhaweb);
        }
    }

    public bool Condominioweb
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Condominioweb);
        }
    }

    public bool Imovelweb
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Imovelweb);
        }
    }

    public bool Imoveldesk
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Imoveldesk);
        }
    }

    public bool Contabilidadeweb
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Contabilidadeweb);
        }
    }

    public bool Contabilidadedesk
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Contabilidadedesk);
        }
    }

    public bool Notasfiscaisweb
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Notasfiscaisweb);
        }
    }    

    public bool Conciliacaoweb
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Conciliacaoweb);
        }
    }
    
    public bool Caixaweb
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Caixaweb);
        }
    }

    public bool Captacao
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Captacao);
        }
    }
    public bool Gosatiweb
    {
        get
        {
            return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Gosatiweb);
        }
    }

    /// <summary>
    /// Set by VerificaAtualizacaoPendente, or loaded from storage by LeLicenca.
    /// </summary>
    public bool TemAtualizacao
    {
        get
        {
            return _TemAtualizacao;
        }
    }

    public string NovaVersao
    {
        get
        {
            return _NovaVersao;
        }
    }
    /// <summary>
    /// Contract code, taken from index 28 of the activation result or loaded from storage.
    /// </summary>
    public int Contrato
    {
        get
        {
            return _Telmerix_Contrato;
        }
    }
    #endregion

    #region Construtores e destrutores

    /// <summary>
    /// Takes the system code from BaseUtility. Like the other constructors, it only builds key
    /// names and the store, and leaves loading to LeLicenca.
    /// </summary>
    public Licenca()
    {
        _Sistema = BaseUtility.GetCodigoSistema();
        Inicia();
    }

    public Licenca(int Sistema)
    {
        _Sistema = Sistema;
        Inicia();
    }

    /// <summary>
    /// A non-empty connection string makes the parameter store use it. It also sends
    /// ListarCarteiraDashboard to that database and selects the GP cache date in LeLicenca.
    /// </summary>
    public Licenca(int Sistema, string StringConexao)
    {
        _Sistema = Sistema;
        _StringConexao = StringConexao;
        Inicia();
    }

    #endregion

    #region Métodos

    /// <summary>
    /// Builds the parameter key names. The "TELMERIX" + system keys are per system, the fixed 50xx
    /// keys are shared product flags, and the identification + "@" keys are per machine and per
    /// system, so every server keeps its own validation state.
    /// </summary>
    private void Inicia()
    {
        // With a system code of 12, for example, the per-system keys below become "TELMERIX1200"
        // through "TELMERIX1207". The per-machine keys become identification + "@1200" and onward.
        _chaveIDLicencaADM = "TELMERIX5000";
        _chaveIDLicenca = "TELMERIX" + _Sistema.ToString() + "00";
        _chaveLicenca = "TELMERIX" + _Sistema.ToString() + "01";
        _chaveChave = "TELMERIX" + _Sistema.ToString() + "02";
        _chaveExpirou = "TELMERIX" + _Sistema.ToString() + "03";
        _chaveCarteira = "TELMERIX" + _Sistema.ToString() + "04";
        _chaveSessaoDireito = "TELMERIX" + _Sistema.ToString() + "05";
        _chaveAtivado = "TELMERIX" + _Sistema.ToString() + "06";
        _chaveCodigoCliente = "TELMERIX" + _Sistema.ToString() + "07";

        _chaveFolhaweb = "TELMERIX5009";
        _chaveCondominioweb = "TELMERIX5010";
        _chaveImovelweb = "TELMERIX5011";
        _chaveContabilidadeweb = "TELMERIX5012";             
        _chaveConciliacaoweb = "TELMERIX5013";             
        _chaveCaixaweb = "TELMERIX5014";             
        _chaveCaptacao = "TELMERIX5015";     
        _chaveGosatiweb = "TELMERIX5016";             
        _chaveNotasFiscaisWeb = "TELMERIX5017";  
        _chaveContabilidadedesk = "TELMERIX5018";
        _chaveImoveldesk = "TELMERIX5019";
        _chaveEmpresasWS = "TELMERIX" + _Sistema.ToString() + "20";
        _chaveFuncoesEmpresasWS = "TELMERIX" + _Sistema.ToString() + "21";
        _chaveContrato = "TELMERIX" + _Sistema.ToString() + "22";
        _chaveFuncionalidades = "TELMERIX" + _Sistema.ToString() + "30";
        _chaveCarteiraUnidade = "TELMERIX" + _Sistema.ToString() + "31";
        _ChaveCliente_CNPJ_CPF = "TELMERIX" + _Sistema.ToString() + "32";

        // These keys include the machine identity, so a licence copied to another machine finds no
        // server flag, grace period or version state there.
        _chaveServidor = _identificacaoServidor + "@" + _Sistema.ToString() + "00";
        _chavePeriodo = _identificacaoServidor + "@" + _Sistema.ToString() + "01";
        _chaveExpiraValidacao = _identificacaoServidor + "@" + _Sistema.ToString() + "02";
        _chaveVersao = _identificacaoServidor + "@" + _Sistema.ToString() + "03";
        _chaveAtualizadoEm = _identificacaoServidor + "@" + _Sistema.ToString() + "04";
        _chaveDataAtualizacao = _identificacaoServidor + "@" + _Sistema.ToString() + "05";
        _chaveTemAtualizacao = _identificacaoServidor + "@" + _Sistema.ToString() + "06";
        _chaveVersaoNova = _identificacaoServidor + "@" + _Sistema.ToString() + "07";
        // Keys without a system or machine part are shared by all systems that use the same store.
        _chaveVersaoDataBase = "VERSAO@DATABASE";
        _chaveDataCacheControleDoctos = "CD@CACHE";
        _chaveDataCacheControleDoctosGP = "CD@CACHE@GP";
        _chaveDataCacheeSocial = "ES@CACHE";
        _chaveDataCacheReinf = "RE@CACHE";
        // The store has to exist before LeLicenca or Salva run, which is why Inicia runs last in
        // every constructor.
        if (!string.IsNullOrWhiteSpace(_StringConexao))
        {
            _Param = new ParamSistema(_StringConexao);
        }
        else
        {
            _Param = new ParamSistema();
        }
        
    }
    
    /// <summary>
    /// Returns an EStatusProdutoFiscal code or a web service status. Because &amp;&amp; binds
    /// tighter than ||, the checks run when the licence is inactive outside the cloud, or when
    /// either argument is non-blank. In every other case Validacao runs directly. Null arguments
    /// make Trim throw, and the exception is rethrown.
    /// </summary>
    public int Ativacao(string LicenciadoPara, string Chave)
    {
        try
        {
            
            if (!_Ativado && !BaseUtility.AplicacaoNuvem() || LicenciadoPara.Trim() != "" || Chave.Trim() != "")
            {

                // An empty stored licensee means LeLicenca found nothing, so no comparison can
                // succeed.
                if (_Licenca == String.Empty)
                {
                    return (int)EStatusProdutoFiscal.DadosIncorretos;
                }
                // Both sides are trimmed, so surrounding spaces do not matter. The comparison is
                // case-sensitive.
                if (LicenciadoPara.Trim() == _Licenca.Trim())
                {
                    bool validacaoAvaliacao = true;
                    // A key containing "@" carries an evaluation part after the "@". It must pass
                    // BaseUtility.ValidaDAC before it is parsed.
                    if(Chave.Contains("@"))
                    {
                        if (!BaseUtility.ValidaDAC(Chave))
                        {
                            validacaoAvaliacao = false;
                        }
                        else
                        {
                            try
                            {
                                // For a tail p0..p9 after the "@", the last character is dropped,
                                // leaving p0..p8. Those characters are rearranged as p4..p8
                                // followed by p0..p3, nine zeros are appended, and the result is
                                // read as an Int64 binary DateTime. Any parse failure lands in the
                                // catch below.
                                _ChaveAvaliacao = Chave.Substring(Chave.IndexOf('@') + 1);
                                _ChaveAvaliacao = _ChaveAvaliacao.Substring(0, _ChaveAvaliacao.Length - 1);
                                _ChaveAvaliacao = (_ChaveAvaliacao.Substring(4, 5) + _ChaveAvaliacao.Substring(0, 4)) + "000000000";
                                // Only the part before "@" is then compared with the stored key.
                                Chave = Chave.Substring(0, Chave.IndexOf('@'));
                                _DataAvaliacao = System.DateTime.FromBinary(Convert.ToInt64(_ChaveAvaliacao));
                                // An evaluation date more than 30 days ahead of now is rejected.
                                if (DateTime.Now.AddDays(30) < _DataAvaliacao)
                                {
                                    validacaoAvaliacao = false;
                                }
                            }
                            catch
                            {
                                validacaoAvaliacao = false;
                            }
                        }
                        // A rejected evaluation key also deactivates the system and saves, just as
                        // a wrong key does.
                        if(!validacaoAvaliacao) 
                        {
                            AtivacaoSistema(false);
                            return (int)EStatusProdutoFiscal.ChaveIncorreta;   
                        }
                    }
                    // Only an exact match after trimming goes on to the online validation.
                    if( Chave.Trim() == _Chave.Trim())
                    {
                        return Validacao();
                    }
                    AtivacaoSistema(false);
                    return (int)EStatusProdutoFiscal.ChaveIncorreta;                    
                }
                AtivacaoSistema(false);
                return (int)EStatusProdutoFiscal.LicensedForIncorreto;
            }
            return Validacao();
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// Reads the ADM-level list first, then the per-system list, decrypting each value with
    /// SolvaDex.CryptorEngine and converting it to the field's type. A decryption or conversion
    /// failure is rethrown, and fields set before that point keep their new values. Keys missing
    /// from the store leave their fields unchanged.
    /// </summary>
    public void LeLicenca()
    {         
        string _parametros1 = "'" + _chaveChave + "'," +
                      "'" + _chaveLicenca + "'," +
                      "'" + _chaveExpirou + "'," +
                      "'" + _chaveCarteira + "'," +
                      "'" + _chaveAtivado + "'," +
                      "'" + _chavePeriodo + "'," +
                      "'" + _chaveServidor + "'," +
                      "'" + _chaveCodigoCliente + "'" + "," +
                      "'" + _chaveExpiraValidacao + "'," +
                      "'" + _chaveSessaoDireito + "'," +
                      "'" + _chaveVersao + "'," +
                      "'" + _chaveAtualizadoEm + "'," +
                      "'" + _chaveDataAtualizacao + "'," + 
                      "'" + _chaveFolhaweb + "'," +
                      "'" + _chaveCondominioweb + "'," +
                      "'" + _chaveImovelweb + "'," +
                      "'" + _chaveContabilidadeweb + "'," +
                      "'" + _chaveConciliacaoweb + "'," +
                      "'" + _chaveCaixaweb + "'," +
                      "'" + _chaveCaptacao + "'," +
                      "'" + _chaveGosatiweb + "'," +
                      "'" + _chaveNotasFiscaisWeb + "'," +
                      "'" + _chaveContabilidadedesk + "'," +
                      "'" + _chaveImoveldesk + "'," +
                      "'" + _chaveEmpresasWS + "'," +
                      "'" + _chaveFuncoesEmpresasWS + "'," +
                      "'" + _chaveFuncionalidades + "'," +
                      "'" + _chaveTemAtualizacao + "'," +
                      "'" + _chaveVersaoNova + "'," +
                      "'" + _chaveContrato + "'," + 
                      "'" + _chaveVersaoDataBase + "'," +
                      "'" + _chaveIDLicenca + "'," +
                      "'" + _chaveDataCacheControleDoctos + "'," +
                      "'" + _chaveDataCacheControleDoctosGP + "'," +
                      "'" + _chaveDataCacheeSocial + "'," +
                      "'" + _chaveDataCacheReinf + "'," +
                      "'" + _chaveCarteiraUnidade  + "'," +
                      "'" + _ChaveCliente_CNPJ_CPF + "'";


        // This list holds the ADM-level settings shared by all systems. It is read under
        // SyvaViaADM rather than _Sistema.
        string _parametros2 = "'" + _chaveIDLicencaADM + "'," +
                      "'" + _chaveFolhaweb + "'," +
                      "'" + _chaveCondominioweb + "'," +
                      "'" + _chaveImovelweb + "'," +
                      "'" + _chaveContabilidadeweb + "'," +                      
                      "'" + _chaveNotasFiscaisWeb + "'," +
                      "'" + _chaveConciliacaoweb + "'," +
                      "'" + _chaveCaixaweb + "'," +
                      "'" + _chaveCaptacao + "'," +
                      "'" + _chaveGosatiweb + "'," +     
                      "'" + _chaveContabilidadedesk + "'," +
                      "'" + _chaveImoveldesk + "'";

        try
        {
            // Entries are key,value pairs. Each matched key takes its value from the next element.
            _Array = _Param.ListaParametrosValor((int)EChave.Passo1, _parametros2, (int)TelmerixSystems.SyvaViaADM);
            if (_Array.Count > 0)
            {
                for (int i = 0; i < _Array.Count; i++)
                {
                    if ((string)_Array[i] == _chaveIDLicencaADM)
                    {
                        _CodigoLicencaADM = Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));
                    }
                    else if ((string)_Array[i] == _chaveCondominioweb)
                    {
                        _Condominioweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveFolhaweb)
                    {
                        _Folhaweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveContabilidadeweb)
                    {
                        _Contabilidadeweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveImovelweb)
                    {
                        _Imovelweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveNotasFiscaisWeb)
                    {
                        _Notasfiscaisweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveConciliacaoweb)
                    {
                        _Conciliacaoweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveCaixaweb)
                    {
                        _Caixaweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveCaptacao)
                    {
                        _Captacao = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveGosatiweb)
                    {
                        _Gosatiweb = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveContabilidadedesk)
                    {
                        _Contabilidadedesk = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveImoveldesk)
                    {
                        _Imoveldesk = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));
                    }
                    
                }
            }
            
            // This list is read under _Sistema. The product flags appear in it too, but no branch
            // below handles them, so they keep the values read under SyvaViaADM.
            _Array = _Param.ListaParametrosValor((int)EChave.Passo1, _parametros1, _Sistema);
            if (_Array.Count > 0)
            {
                // Steps two at a time, so i always lands on a key and i + 1 on its value.
                for (int i = 0; i < _Array.Count; i++, i++)
                {
                    if ((string)_Array[i] == _chaveChave)
                    {
                        _Chave = SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true);

                    }
                    else if ((string)_Array[i] == _chaveLicenca)
                    {
                        _Licenca = SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true);

                    }
                    else if ((string)_Array[i] == _chaveExpirou)
                    {
                        _Expirou = Convert.ToDateTime(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true), _ptBrCulture);

                    }
                    else if ((string)_Array[i] == _chaveCarteira)
                    {
                        _Carteira = Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveAtivado)
                    {
                        _Ativado = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chavePeriodo)
                    {
                        _Periodo = Convert.ToDateTime(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true), _ptBrCulture);

                    }
                    else if ((string)_Array[i] == _chaveCodigoCliente)
                    {
                        _CodigoCliente = Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveServidor)
                    {
                        _Servidor = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveExpiraValidacao)
                    {
                        _ExpiraValidacao = Convert.ToDateTime(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true), _ptBrCulture);

                    }
                    else if ((string)_Array[i] == _chaveSessaoDireito)
                    {
                        _SessaoDireito = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));

                    }
                    else if ((string)_Array[i] == _chaveVersao)
                    {
                        _Versao = SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true);
                    }
                    else if ((string)_Array[i] == _chaveAtualizadoEm)
                    {
                        _AtualizadoEm = Convert.ToDateTime(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true), _ptBrCulture);
                    }
                    else if ((string)_Array[i] == _chaveDataAtualizacao)
                    {
                        _DataAtualizacao = Convert.ToDateTime(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true), _ptBrCulture);
                    }
                    else if ((string)_Array[i] == _chaveEmpresasWS)
                    {
                        _EmpresasWS = SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true);
                    }
                    else if ((string)_Array[i] == _chaveFuncoesEmpresasWS)
                    {
                        _FuncoesEmpresasWS = SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true);
                    }

                    else if ((string)_Array[i] == _chaveFuncionalidades)
                    {
                        _Funcionalidades = SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true);
                    }
                    else if ((string)_Array[i] == _chaveTemAtualizacao)
                    {
                        _TemAtualizacao = Convert.ToBoolean(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));
                    }
                    else if ((string)_Array[i] == _chaveVersaoNova)
                    {
                        _NovaVersao = SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true);
                    }

                    else if ((string)_Array[i] == _chaveVersaoDataBase)
                    {
                        _VersaoDataBase = SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true);
                    }
                    else if ((string)_Array[i] == _chaveContrato)
                    {
                        _Telmerix_Contrato = Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));
                    }
                    else if ((string)_Array[i] == _chaveIDLicenca)
                    {
                        _CodigoLicenca = Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));
                    }
                    else if ((string)_Array[i] == _chaveDataCacheControleDoctos)
                    {
                        // Cache dates are passed on without decryption, and a value that cannot be
                        // parsed leaves the field as it was.
                        CarregarCampoDataCache(ref _DataCacheControleDoctos, _Array[i + 1]);
                    }
                    else if ((string)_Array[i] == _chaveDataCacheControleDoctosGP)
                    {
                        CarregarCampoDataCache(ref _DataCacheControleDoctosGP, _Array[i + 1]);
                    }
                    else if ((string)_Array[i] == _chaveDataCacheeSocial)
                    {
                        CarregarCampoDataCache(ref _DataCacheeSocial, _Array[i + 1]);
                    }
                    else if ((string)_Array[i] == _chaveDataCacheReinf)
                    {
                        CarregarCampoDataCache(ref _DataCacheReinf, _Array[i + 1]);
                    }
                    else if ((string)_Array[i] == _chaveCarteiraUnidade)
                    {
                        _CarteiraUnidade = Convert.ToInt32(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));
                    }
                    else if ((string)_Array[i] == _ChaveCliente_CNPJ_CPF)
                    {
                        _ClienteCNPJ_CPF = Convert.ToDecimal(SolvaDex.CryptorEngine.Decrypt(_Array[i + 1].ToString(), true));
                    }
                }
            }
            

            // Only with a positive ADM code is the state checked against the cloud selection and
            // published to the shared collection.
            if (_CodigoLicencaADM > 0)
            {
                // In the cloud without an explicit connection string, the loaded ADM code has to
                // match the licence selected for the session. Otherwise loading stops with an
                // exception.
                if (string.IsNullOrWhiteSpace(_StringConexao))
                {
                    if (BaseUtility.AplicacaoNuvem())
                    {
                        if (SaasUtility.LicencaSelecionada() != _CodigoLicencaADM)
                        {
                            throw new Exception("Problema no licenciamento do sistema, contate a equipe de suporte");
                        }
                    }
                }
                // Reuses the existing entry for this ADM code when there is one, so properties not
                // set below keep their values.
                GoLicenca _GoLicenca = null;
                if (GoLicencaColecao.Licencas != null && GoLicencaColecao.Licencas.Count > 0)
                {
                    GoLicencaColecao.Licencas.TryGetValue(_CodigoLicencaADM, out _GoLicenca);
                }
                if (_GoLicenca == null)
                {
                    _GoLicenca = new GoLicenca();
                }
                _GoLicenca.Cliente = _CodigoCliente;
                _GoLicenca.Versao = _Versao;
                _GoLicenca.LicenciadoPara = _Licenca;
                _GoLicenca.Carteira = _Carteira;
                _GoLicenca.CarteiraUnidade = _CarteiraUnidade;
                _GoLicenca.TemAtualizacao = _TemAtualizacao;
                _GoLicenca.NovaVersao = _NovaVersao;
                _GoLicenca.DataAtualizacao = _DataAtualizacao;
                // With an explicit connection string the GP cache date is published instead of the
                // regular one.
                _GoLicenca.DataCacheControleDoctos = string.IsNullOrWhiteSpace(_StringConexao) ? _DataCacheControleDoctos : _DataCacheControleDoctosGP;
                _GoLicenca.DataCacheeSocial = _DataCacheeSocial;
                _GoLicenca.DataCacheReinf = _DataCacheReinf;
                _GoLicenca.LicencaAplicacao = _CodigoLicenca;
                _GoLicenca.TemCondo = _Condominioweb;
                _GoLicenca.TemFolha = _Folhaweb;
                _GoLicenca.TemGerencial = _Contabilidadeweb;
                _GoLicenca.TemImoveis = _Imovelweb;
                _GoLicenca.TemNotas = _Notasfiscaisweb;
                _GoLicenca.CnpjCpf = _ClienteCNPJ_CPF;

                // Written back by key, so this entry replaces any earlier one for the same ADM
                // code in the shared collection.
                GoLicencaColecao.Licencas[_CodigoLicencaADM] = _GoLicenca;
                try
                {
                    // Startup of Inicia_SingleTon happens only for a logged-in membership user,
                    // and any failure there is ignored so it cannot stop the licence from loading.
                    if (System.Web.Security.Membership.GetUser() != null)
                    {
                        string _string = string.IsNullOrWhiteSpace(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao;
                        
                        if (!string.IsNullOrWhiteSpace(_string))
                        {
                            Inicia_SingleTon initSingleTon = new Inicia_SingleTon(_string, false);
                        }
                    }
                }
                catch
                {
                }
            }
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// Tries the day-first culture, then en-US for month-first text if that fails on format. Any
    /// other failure, such as a null value or text neither culture accepts, is swallowed and leaves
    /// the field unchanged.
    /// </summary>
    private void CarregarCampoDataCache(ref DateTime? campo, object value)
    {
        try
        {
            try
            {
                campo = Convert.ToDateTime(value.ToString(), _ptBrCulture);
            }
            catch (FormatException)
            {
                campo = Convert.ToDateTime(value.ToString(), new System.Globalization.CultureInfo("en-US"));
            }
        }
        catch  {}
    }

    /// <summary>
    /// Returns true when no licence is loaded or the expiry date has passed, and false for the
    /// never-expires sentinel or a future expiry. Only the past-expiry case deactivates and saves.
    /// </summary>
    public bool VerificaExpirou()
    {
        try
        {
            DateTime dt = Convert.ToDateTime("01/01/1980", System.Globalization.CultureInfo.CreateSpecificCulture("PT-BR"));
            //Sem chave ou licença então // Verifica se expirou
            if (_Licenca == String.Empty) { return true; }
            //Licença nunca expirou
            if (_Expirou.CompareTo(dt) == 0)
            {
                return false;
            }
            else if (_Expirou.CompareTo(DateTime.Now) < 0)
            {
                AtivacaoSistema(false);
                Salva();
                return true;
            }
            //Licença ainda dentro do prazo
            return false;
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// Returns the server flag as loaded or as last set by validation.
    /// </summary>
    public bool VerificaServidor()
    {
        try
        {
            if (!_Servidor) { return false; }
            return true;
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// Obtains a token, sends client, system, key and a machine, OS and SQL Server description, and
    /// acts on the status in element 0. Statuses 1 to 3 deactivate the system, 4 disables the
    /// server, and 0 copies the licence fields and saves them as active. Any exception takes the
    /// offline path in the catch.
    /// </summary>
    private int Validacao()
    {
        try
        {
            System.String[] _Resultado = null;
            int _Status = 0;

            if (_WsLicenca == null)
            {
                _WsLicenca = new SyvaVia.wsgosoft.WsLicenca();
                if (System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"] != null)
                {
                    _WsLicenca.Url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"].ToString();
                }

            }
            // The second argument is the client and system codes, each padded to four digits.
            // Client 7 with system 12 gives "00070012".
            _Token = _WsLicenca.Get_Acesso(_Chave, _CodigoCliente.ToString().PadLeft(4, '0') + _Sistema.ToString().PadLeft(4, '0'));
            _Resultado = _WsLicenca.Get_Ativacao( _CodigoCliente, _Sistema, _Chave, _identificacaoServidor + "|" + getOSInfo() + "|" + getSqlServerVersao(), _Token);
            _Status = System.Convert.ToInt32(_Resultado[0]);


            // A non-empty name at index 13 replaces the stored licensee whatever the status.
            if (_Resultado[13].ToString() != string.Empty)
            {
                _Licenca = _Resultado[13].ToString();
            }

            // A reply from the service ends any offline grace period, so the next failure can
            // start a new one.
            VerificaExpiraValidacao(true);

            if (_Status > 0 && _Status < 4)
            {
                AtivacaoSistema(false); 
            }
            else if (_Status == 4)
            {
                _Servidor = false;
                Salva();
            }
            else if(_Status == 0)
            {
                // Index positions follow the service reply: 1 to 16 are the wallet, expiry,
                // session flag and product flags (3 and 13 are not read here), and 27 to 31 are
                // the features, contract, licence code, wallet unit and client CNPJ/CPF.
                _Carteira = Convert.ToInt32(_Resultado[1]);
                _Expirou = Convert.ToDateTime(_Resultado[2], _ptBrCulture);
                _SessaoDireito = Convert.ToBoolean(_Resultado[4]);

                _Folhaweb = Convert.ToBoolean(_Resultado[5]);
                _Condominioweb = Convert.ToBoolean(_Resultado[6]);
                _Imovelweb = Convert.ToBoolean(_Resultado[7]);
                _Contabilidadeweb = Convert.ToBoolean(_Resultado[8]);
                _Conciliacaoweb = Convert.ToBoolean(_Resultado[9]);
                _Caixaweb = Convert.ToBoolean(_Resultado[10]);
                _Captacao = Convert.ToBoolean(_Resultado[11]);
                _Gosatiweb = Convert.ToBoolean(_Resultado[12]);
                _Notasfiscaisweb = Convert.ToBoolean(_Resultado[14]);
                _Contabilidadedesk = Convert.ToBoolean(_Resultado[15]);
                _Imoveldesk = Convert.ToBoolean(_Resultado[16]);
                _EmpresasWS = _Resultado[17];
                _FuncoesEmpresasWS = _Resultado[18];
                _Funcionalidades = _Resultado[27];
                _Telmerix_Contrato = Convert.ToInt32(_Resultado[28]);
                _CodigoLicenca = Convert.ToInt32(_Resultado[29]);
                _CarteiraUnidade = Convert.ToInt32(_Resultado[30]);
                _ClienteCNPJ_CPF = Convert.ToDecimal(_Resultado[31]);

                // This order matters. The process manager report and the update check use the new
                // key fields, RenovaPeriodoVerificacao reuses _Token, and AtivacaoSistema(true)
                // saves all of it, including the update results, in one pass.
                AtualizaInfoGerenciadorProcessos();
                VerificaAtualizacaoPendente();
                RenovaPeriodoVerificacao();
                _Servidor = true;
                AtivacaoSistema(true);
            }

            // In the cloud, statuses 1 to 4 are reported as a deactivation error. Failures while
            // reporting are ignored so the status is still returned.
            if (BaseUtility.AplicacaoNuvem() && (_Status > 0 && _Status <= 4))
            {
                try
                {
                    ErrorProcess _eP = new ErrorProcess();
                    var user = System.Web.Security.Membership.GetUser();
                    System.Exception error;
                    string _textoErro = string.Empty;
                    if (_Status > 0 && _Status < 4) { _textoErro = "Sistema "; }
                    else { _textoErro = "Servidor "; }

                    error = new System.Exception(_textoErro + " desativado após validação da licença");
                    _eP.EnviarErroSAAS(error, null);
                }
                catch
                {
                }
            }
            return _Status;
        }
        catch (Exception GeneralException)
        {
            // VerificaCodigoAvaliacao runs first. When a valid evaluation key is in force, it
            // throws "CODIGOAVALIACAO" from inside this catch, so that exception replaces the
            // original one and VerificaExpiraValidacao(false) does not run.
            VerificaCodigoAvaliacao();
            VerificaExpiraValidacao(false);
            throw GeneralException;            
        }
    }

    /// <summary>
    /// Sets the next validation date from the service using the token from Validacao. A null client
    /// is created here in the same way.
    /// </summary>
    private void RenovaPeriodoVerificacao()
    {
        try
        {
            if (_WsLicenca == null)
            {
                _WsLicenca = new SyvaVia.wsgosoft.WsLicenca();
                if (System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"] != null)
                {
                    _WsLicenca.Url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"].ToString();
                }

            }
            _Periodo = _WsLicenca.Get_ProximaValidacao(_Token);
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// Acts only after Ativacao has parsed an "@" key. It moves the expiry forward to the
    /// evaluation date when that is later. If the result has not expired, it marks the licence
    /// active with the server enabled, sets the grace end to the expiry, saves, and signals this by
    /// throwing "CODIGOAVALIACAO".
    /// </summary>
    private void VerificaCodigoAvaliacao()
    {
        try
        {
            if (_ChaveAvaliacao != string.Empty)
            {
                if (_DataAvaliacao>_Expirou)
                {
                    _Expirou = _DataAvaliacao;
                }
                if (!VerificaExpirou())
                {
                    _ExpiraValidacao = _Expirou;
                    _Ativado = true;
                    _Servidor = true;
                    Salva();
                    throw new Exception("CODIGOAVALIACAO");
                }
            }            
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// With true, clears the grace period back to the sentinel in both branches. With false and no
    /// session right, it starts a 30-day grace period when none is running, capped at the expiry
    /// unless the expiry is the sentinel. If a grace period has already passed, it disables the
    /// server. With false and a session right, nothing changes.
    /// </summary>
    private void VerificaExpiraValidacao(bool bStatus)
    {
        try
        {
            if (_SessaoDireito)
            {
                if (bStatus) { _ExpiraValidacao = Convert.ToDateTime("01/01/1980", System.Globalization.CultureInfo.CreateSpecificCulture("PT-BR")); }
            }
            else
            {
                if (bStatus)
                {
                    _ExpiraValidacao = Convert.ToDateTime("01/01/1980", System.Globalization.CultureInfo.CreateSpecificCulture("PT-BR"));
                }
                else
                {
                    if (_ExpiraValidacao.Date.CompareTo(Convert.ToDateTime("01/01/1980", System.Globalization.CultureInfo.CreateSpecificCulture("PT-BR"))) == 0)  
                    {
                        // For example, a failure on day D sets the grace end to D + 30. If the
                        // licence expires on D + 10, the grace end becomes D + 10 instead.
                        _ExpiraValidacao = DateTime.Now.Date.AddDays(30);
                        if (_Expirou.Date.CompareTo(Convert.ToDateTime("01/01/1980", System.Globalization.CultureInfo.CreateSpecificCulture("PT-BR"))) != 0)  
                        {
                            if (_ExpiraValidacao > _Expirou)
                            {
                                _ExpiraValidacao = _Expirou;
                            }
                        }
                        Salva();
                    }
                    else if (DateTime.Now.Date > _ExpiraValidacao) 
                    {
                        _Servidor = false;
                        Salva();
                    }

                }
            }
            
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// Every activation change is saved at once, so a later exception cannot lose it.
    /// </summary>
    private void AtivacaoSistema(bool Status)
    {
        _Ativado = Status;
        Salva();
    }

    /// <summary>
    /// Tries four sources in turn for the install date: WMI, where the first eight characters are
    /// taken; the registry InstallDate, read as seconds since the Unix epoch; and the creation
    /// dates of the temp folder and then of the Windows drive root. If the last source also throws,
    /// the exception escapes the static initializer of the class.
    /// </summary>
    public static string GetIdentificacaoServidor()
    {
        string _DataInstalacaoSistemaOperacional = string.Empty;

        // Primeiro tenta descobrir a data de instalação do sistema operacional via WMI
        try
        {
            _DataInstalacaoSistemaOperacional = WMI.WMIHelper.FillOSInformation(Environment.MachineName, "", "").InstallDate.Substring(0, 8);
        }
        catch
        {
            // Se falhar ao tentar acessar WMI então tenta obter o identificador via RegistryKey
            try
            {
                using (Microsoft.Win32.RegistryKey rk = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Microsoft.Win32.RegistryView.Registry64))
                {
                    using (Microsoft.Win32.RegistryKey subkey = rk.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                    {
                        var dtDateTimeDia = new System.DateTime(1970, 1, 1, 0, 0, 0); //Base do calculo da instalação.
                        Int64 regBuild = Convert.ToInt64(subkey.GetValue("InstallDate").ToString());
                        System.DateTime data = dtDateTimeDia.AddSeconds(regBuild);
                        _DataInstalacaoSistemaOperacional = string.Format("{0:yyyyMMdd}", data);
                    }
                }
            }
            catch
            {
                // Se falhar ao tentar acessar a RegistryKey então tenta obter a partir de outras informações
                try
                {
                    DateTime dtAux = System.IO.Directory.GetCreationTime(System.IO.Path.GetTempPath());
                    _DataInstalacaoSistemaOperacional = string.Format("{0:yyyyMMdd}", dtAux);                
                }
                catch
                {
                    DateTime dtAux = System.IO.Directory.GetCreationTime(System.IO.Path.GetPathRoot(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows)));
                    _DataInstalacaoSistemaOperacional = string.Format("{0:yyyyMMdd}", dtAux);                
                } 
            }
        }                 
        
        // Retorna: NOMEDAMAQUINA@DataInstalacaoSistemaOperacional
        return (Environment.MachineName + "@" + _DataInstalacaoSistemaOperacional);
    }

    /// <summary>
    /// Returns 32 when the variable is missing or starts with "x86" in any case, and 64 for any
    /// other value, such as "AMD64".
    /// </summary>
    private int getOSArchitecture()
    {
        string pa = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
        return ((!String.IsNullOrEmpty(pa) && String.Compare(pa, 0, "x86", 0, 3, true) != 0) ? 64 : 32);
    }

    /// <summary>
    /// Joins the WMI OS caption with the bit width, for example caption + " 64-bit". WMI failures
    /// are not caught here.
    /// </summary>
    private string getOSInfo()
    {
        return (WMI.WMIHelper.FillOSInformation(Environment.MachineName, "", "").Caption + " " + getOSArchitecture().ToString() + "-bit");
    }   
    
    private string getSqlServerVersao()
    {
        csDALTelmerix dbConfig = new csDALTelmerix();
        System.Data.Common.DbCommand cmdSelect = dbConfig.Cria_Comando("select @@VERSION");
        cmdSelect.CommandType = System.Data.CommandType.Text;

        try
        {
            string _valor = string.Empty;
            dbConfig.ExecuteQuery(ref cmdSelect, ref _valor);
            return _valor;
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
        finally
        {
            cmdSelect = null;
            dbConfig = null;
        }
    }

    /// <summary>
    /// Reads the machine of the process manager server from row id 1. If the row is missing, the
    /// result depends on what ExecuteQuery leaves in the value.
    /// </summary>
    private string GetServidorGP()
    {
        csDALTelmerix dbConfig = new csDALTelmerix();
        System.Data.Common.DbCommand cmdSelect = dbConfig.Cria_Comando("SELECT maquina FROM glbServidorGerenciador WHERE id = 1");
        cmdSelect.CommandType = System.Data.CommandType.Text;

        try
        {
            string _valor = string.Empty;
            dbConfig.ExecuteQuery(ref cmdSelect, ref _valor);
            return _valor;
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
        finally
        {
            cmdSelect = null;
            dbConfig = null;
        }
    }

    private string GetVersaoGP()
    {
        csDALTelmerix dbConfig = new csDALTelmerix();
        System.Data.Common.DbCommand cmdSelect = dbConfig.Cria_Comando("SELECT versao FROM glbServidorGerenciador WHERE id = 1");
        cmdSelect.CommandType = System.Data.CommandType.Text;

        try
        {
            string _valor = string.Empty;
            dbConfig.ExecuteQuery(ref cmdSelect, ref _valor);
            return _valor;
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
        finally
        {
            cmdSelect = null;
            dbConfig = null;
        }
    }

    /// <summary>
    /// Returns null for a blank value. Otherwise the value is parsed with the current culture, not
    /// with _ptBrCulture, and a parse error is rethrown.
    /// </summary>
    private DateTime? getIntegrador_ultAcesso()
    {
        csDALTelmerix dbConfig = new csDALTelmerix();
        System.Data.Common.DbCommand cmdSelect = dbConfig.Cria_Comando("select valor from paramsistema_adm where codigo = 0 and chave = '[GIT]DATA_ULT_ACESSO'");
        cmdSelect.CommandType = System.Data.CommandType.Text;

        try
        {
            string _valor = string.Empty;
            dbConfig.ExecuteQuery(ref cmdSelect, ref _valor);
            if (!string.IsNullOrWhiteSpace(_valor))
            {
                return DateTime.Parse(_valor);
            }


            return null;
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
        finally
        {
            cmdSelect = null;
            dbConfig = null;
        }
    }

    /// <summary>
    /// Requests its own token and sends the process manager server, its version and the
    /// integrator's last access to the licensing service. It is called only after a successful
    /// validation, and any failure aborts that validation.
    /// </summary>
    private void AtualizaInfoGerenciadorProcessos()
    {
        try
        {

            if (_WsLicenca == null)
            {
                _WsLicenca = new SyvaVia.wsgosoft.WsLicenca();
                if (System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"] != null)
                {
                    _WsLicenca.Url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"].ToString();
                }

            }
            string _TokenCriptografado = _WsLicenca.Get_Acesso(_Chave, _CodigoCliente.ToString().PadLeft(4, '0') + _Sistema.ToString().PadLeft(4, '0'));
            _WsLicenca.AtualizaInfo_GerenciadorProcessosIntegrador(_CodigoCliente, _Sistema,
                _Chave, _identificacaoServidor, GetServidorGP(), GetVersaoGP(), _TokenCriptografado, getIntegrador_ultAcesso());
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    private void VerificaAtualizacaoPendente()
    {
        try
        {

            if (_WsAtualizacao == null)
            {
                _WsAtualizacao = new SyvaVia.pribelia.WsAtualizacao();
                if (System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wsatualizacao"] != null)
                {
                    _WsAtualizacao.Url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wsatualizacao"].ToString();
                }

            }

            // The same padded client and system pair as in Validacao is used to get a token for
            // this service.
            var _TokenCriptografado = _WsAtualizacao.Get_Acesso(_Chave, _CodigoCliente.ToString().PadLeft(4, '0') + _Sistema.ToString().PadLeft(4, '0'));
            var _Resultado = _WsAtualizacao.TemAtualizacao(_CodigoCliente, _Sistema, _Chave, _identificacaoServidor, _Versao, _TokenCriptografado);

            // Only the exact lower-case text "true" counts as an update being available.
            _TemAtualizacao = _Resultado[0] == "true";

            _NovaVersao = _Resultado[1];


            // The same check and publication as at the end of LeLicenca, repeated here so the
            // shared entry carries the fresh update result before Validacao saves.
            if (_CodigoLicencaADM > 0)
            {
                #region GoStorage 2017.0.348
                if (string.IsNullOrWhiteSpace(_StringConexao))
                {
                    if (BaseUtility.AplicacaoNuvem())
                    {
                        if (SaasUtility.LicencaSelecionada() != _CodigoLicencaADM)
                        {
                            throw new Exception("Problema no licenciamento dos sistemas, contate a equipe de suporte");
                        }
                    }
                }
                #endregion

                GoLicenca _GoLicenca = null;
                if (GoLicencaColecao.Licencas != null && GoLicencaColecao.Licencas.Count > 0)
                {
                    GoLicencaColecao.Licencas.TryGetValue(_CodigoLicencaADM, out _GoLicenca);
                }
                if (_GoLicenca == null)
                {
                    _GoLicenca = new GoLicenca();
                }
                _GoLicenca.Cliente = _CodigoCliente;
                _GoLicenca.Versao = _Versao;
                _GoLicenca.LicenciadoPara = _Licenca;
                _GoLicenca.Carteira = _Carteira;
                _GoLicenca.CarteiraUnidade = _CarteiraUnidade;
                _GoLicenca.TemAtualizacao = _TemAtualizacao;
                _GoLicenca.NovaVersao = _NovaVersao;
                _GoLicenca.DataAtualizacao = _DataAtualizacao;
                _GoLicenca.DataCacheControleDoctos = string.IsNullOrWhiteSpace(_StringConexao) ? _DataCacheControleDoctos : _DataCacheControleDoctosGP;
                _GoLicenca.DataCacheeSocial = _DataCacheeSocial;
                _GoLicenca.DataCacheReinf = _DataCacheReinf;
                _GoLicenca.LicencaAplicacao = _CodigoLicenca;
                _GoLicenca.TemCondo = _Condominioweb;
                _GoLicenca.TemFolha = _Folhaweb;
                _GoLicenca.TemGerencial = _Contabilidadeweb;
                _GoLicenca.TemImoveis = _Imovelweb;
                _GoLicenca.TemNotas = _Notasfiscaisweb;
                _GoLicenca.CnpjCpf = _ClienteCNPJ_CPF;
                GoLicencaColecao.Licencas[_CodigoLicencaADM] = _GoLicenca;
            }
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// Encrypts and writes every setting of the system, in the same formats that LeLicenca parses,
    /// with dates as dd/MM/yyyy. The ADM code is written only when it is positive, and under
    /// SyvaViaADM. Versions and cache dates are never written here.
    /// </summary>
    private void Salva()
    {
        // Each GravaParametros call uses mode "U" and code 0, and a failure stops the remaining
        // writes and is rethrown. Every field listed here must be non-null, since ToString is
        // called on the string fields too.
        try
        {
            _Param.GravaParametros("U", 0, _chaveLicenca, (SolvaDex.CryptorEngine.Encrypt(_Licenca, true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveChave, (SolvaDex.CryptorEngine.Encrypt(_Chave, true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveExpirou, (SolvaDex.CryptorEngine.Encrypt(_Expirou.ToString("dd/MM/yyyy"), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveCarteira, (SolvaDex.CryptorEngine.Encrypt(_Carteira.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveAtivado, (SolvaDex.CryptorEngine.Encrypt(_Ativado.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chavePeriodo, (SolvaDex.CryptorEngine.Encrypt(_Periodo.ToString("dd/MM/yyyy"), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveCodigoCliente, (SolvaDex.CryptorEngine.Encrypt(_CodigoCliente.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveServidor, (SolvaDex.CryptorEngine.Encrypt(_Servidor.ToString(), true)), null, _Sistema); 
            _Param.GravaParametros("U", 0, _chaveExpiraValidacao, (SolvaDex.CryptorEngine.Encrypt(_ExpiraValidacao.ToString("dd/MM/yyyy"), true)), null,_Sistema);
            _Param.GravaParametros("U", 0, _chaveSessaoDireito, (SolvaDex.CryptorEngine.Encrypt(_SessaoDireito.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveFolhaweb, (SolvaDex.CryptorEngine.Encrypt(_Folhaweb.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveCondominioweb, (SolvaDex.CryptorEngine.Encrypt(_Condominioweb.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveImovelweb, (SolvaDex.CryptorEngine.Encrypt(_Imovelweb.ToString(), true)), null, _Sistema);                
            _Param.GravaParametros("U", 0, _chaveContabilidadeweb, (SolvaDex.CryptorEngine.Encrypt(_Contabilidadeweb.ToString(), true)), null, _Sistema);                               
            _Param.GravaParametros("U", 0, _chaveConciliacaoweb, (SolvaDex.CryptorEngine.Encrypt(_Conciliacaoweb.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveCaixaweb, (SolvaDex.CryptorEngine.Encrypt(_Caixaweb.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveCaptacao, (SolvaDex.CryptorEngine.Encrypt(_Captacao.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveGosatiweb, (SolvaDex.CryptorEngine.Encrypt(_Gosatiweb.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveNotasFiscaisWeb, (SolvaDex.CryptorEngine.Encrypt(_Notasfiscaisweb.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveContabilidadedesk, (SolvaDex.CryptorEngine.Encrypt(_Contabilidadedesk.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveImoveldesk, (SolvaDex.CryptorEngine.Encrypt(_Imoveldesk.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveEmpresasWS, (SolvaDex.CryptorEngine.Encrypt(_EmpresasWS.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveFuncoesEmpresasWS, (SolvaDex.CryptorEngine.Encrypt(_FuncoesEmpresasWS.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveFuncionalidades, (SolvaDex.CryptorEngine.Encrypt(_Funcionalidades.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveTemAtualizacao, (SolvaDex.CryptorEngine.Encrypt(_TemAtualizacao.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveVersaoNova, (SolvaDex.CryptorEngine.Encrypt(_NovaVersao.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveContrato, (SolvaDex.CryptorEngine.Encrypt(_Telmerix_Contrato.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveIDLicenca, (SolvaDex.CryptorEngine.Encrypt(_CodigoLicenca.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _chaveCarteiraUnidade, (SolvaDex.CryptorEngine.Encrypt(_CarteiraUnidade.ToString(), true)), null, _Sistema);
            _Param.GravaParametros("U", 0, _ChaveCliente_CNPJ_CPF, (SolvaDex.CryptorEngine.Encrypt(_ClienteCNPJ_CPF.ToString(), true)), null, _Sistema);

            if (_CodigoLicencaADM > 0)
            {
                _Param.GravaParametros("U", 0, _chaveIDLicencaADM, (SolvaDex.CryptorEngine.Encrypt(_CodigoLicencaADM.ToString(), true)), null, (int)TelmerixSystems.SyvaViaADM);
            }
            
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }
    #endregion

    /// <summary>
    /// Retorna um DataTable com a evolução da carteira do sistema
    /// </summary>
    /// <param name="dadosFicticios">true/false - carrega apenas os dados fictícios</param>
    /// <param name="gerente">Gerente da carteira</param>
    /// <param name="ano">Se for 0 carrega com todos os anos</param>
    /// <param name="acumulado">Caso true, os valores serão acumulados (valor atual + valor do mês anterior)</param>
    /// <returns></returns>
    public DataTable ListarCarteiraDashboard(Boolean dadosFicticios, int gerente, int ano, Boolean acumulado)
    {
        // Uses _StringConexao when set, otherwise the string from BaseUtility, with the SqlClient
        // provider.
        DataTable programaAdministrador = new DataTable();
        DALTelmerix.csDALTelmerix dbConfig = new DALTelmerix.csDALTelmerix(string.IsNullOrWhiteSpace(_StringConexao) ? BaseUtility.Retorna_StringConexao() : _StringConexao, "System.Data.SqlClient", false);
        System.Data.Common.DbCommand cmdBuscaCarteiras = dbConfig.Cria_Comando("GLB_DASHBOARD_EVOLUCAO_CARTEIRA");
        cmdBuscaCarteiras.CommandType = System.Data.CommandType.StoredProcedure;

        // The five parameters are created in the order the stored procedure expects. All are
        // marked nullable, but each one is given a value.
        DbParameter[] p = new DbParameter[5];
        p[0] = dbConfig.Cria_Parametro("@p_SISTEMA");
        p[1] = dbConfig.Cria_Parametro("@p_DADOSFICTICIOS");
        p[2] = dbConfig.Cria_Parametro("@p_GERENTE");
        p[3] = dbConfig.Cria_Parametro("@p_ANO");
        p[4] = dbConfig.Cria_Parametro("@p_ACUMULADO");
        //Todos os campos aceitam NULL
        for (int i = 0; i < p.Length; i++)
        {
            p[i].IsNullable = true;
        }
        //Carrega os parâmetros
        p[0].Value = _Sistema;
        p[1].Value = dadosFicticios;
        p[2].Value = gerente;
        p[3].Value = ano;
        p[4].Value = acumulado;
        cmdBuscaCarteiras.Parameters.AddRange(p);

        try
        {
            dbConfig.ExecuteQuery(ref cmdBuscaCarteiras, ref programaAdministrador);
            return programaAdministrador;
        }
        catch (Exception GeneralException)
        {
            throw GeneralException;
        }
    }

    /// <summary>
    /// Virifica se a empresa está vinculada ao Notas Fiscais por nota fiscal eletrônica e a desvincula
    /// </summary>
    /// <param name="idIntegracao">ID da empresa no NFSe</param>
    public void DesabilitarEmpresaNotasFiscais(string idIntegracao)
    {
        // Unlike the validation path, an empty URL setting is ignored in the same way as a missing
        // one.
        if (_WsLicenca == null)
        {
            _WsLicenca = new SyvaVia.wsgosoft.WsLicenca();
            string _url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"];
            if (!string.IsNullOrEmpty(_url))
            {
                _WsLicenca.Url = _url;
            }
        }
        // Each call requests a new token for the padded client and system pair before calling the
        // service.
        var _TokenCriptografado = _WsLicenca.Get_Acesso(_Chave, _CodigoCliente.ToString().PadLeft(4, '0') + _Sistema.ToString().PadLeft(4, '0'));

        _WsLicenca.DesabilitarEmpresaNotasFiscais(_CodigoCliente, _Chave, _identificacaoServidor, _TokenCriptografado, idIntegracao);
    }

    /// <summary>
    /// Verifica se a empresa existe no Notas Fiscais e a exclui com todos seus dados e solicitações
    /// </summary>
    /// <param name="idIntegracao">ID da empresa no NFSe</param>
    public void ExcluirEmpresaNotasFiscais(string idIntegracao)
    {
        // Same lazy client setup and token request as DesabilitarEmpresaNotasFiscais. Only the
        // service operation differs.
        if (_WsLicenca == null)
        {
            _WsLicenca = new SyvaVia.wsgosoft.WsLicenca();
            string _url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"];
            if (!string.IsNullOrEmpty(_url))
            {
                _WsLicenca.Url = _url;
            }
        }
        var _TokenCriptografado = _WsLicenca.Get_Acesso(_Chave, _CodigoCliente.ToString().PadLeft(4, '0') + _Sistema.ToString().PadLeft(4, '0'));

        _WsLicenca.ExcluirEmpresaNotasFiscais(_CodigoCliente, _Chave, _identificacaoServidor, _TokenCriptografado, idIntegracao);
    }

    /// <summary>
    /// Verifica se a empresa está vinculada ao Notas Fiscais por nota fiscal eletrônica e a habilita
    /// </summary>
    /// <param name="idIntegracao">ID da empresa no NFSe</param>
    public void HabilitarEmpresaNotasFiscais(string idIntegracao)
    {
        // Same lazy client setup and token request as the other Notas Fiscais calls.
        if (_WsLicenca == null)
        {
            _WsLicenca = new SyvaVia.wsgosoft.WsLicenca();
            string _url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"];
            if (!string.IsNullOrEmpty(_url))
            {
                _WsLicenca.Url = _url;
            }
        }
        var _TokenCriptografado = _WsLicenca.Get_Acesso(_Chave, _CodigoCliente.ToString().PadLeft(4, '0') + _Sistema.ToString().PadLeft(4, '0'));

        _WsLicenca.HabilitarEmpresaNotasFiscais(_CodigoCliente, _Chave, _identificacaoServidor, _TokenCriptografado, idIntegracao);
    }

    /// <summary>
    /// Verifica se a empresa está vinculada ao Notas Fiscais por nota fiscal eletrônica e a inclui
    /// </summary>
    /// <param name="idIntegracao">ID da empresa no NFSe</param>
    /// <param name="cnpj">CNPJ da empresa</param>
    public void InserirEmpresaNotasFiscais(string idIntegracao, decimal cnpj)
    {
        // Same setup as the other Notas Fiscais calls. The CNPJ is also passed to the service.
        if (_WsLicenca == null)
        {
            _WsLicenca = new SyvaVia.wsgosoft.WsLicenca();
            string _url = System.Configuration.ConfigurationManager.AppSettings["wsgosoft.wslicenca"];
            if (!string.IsNullOrEmpty(_url))
            {
                _WsLicenca.Url = _url;
            }
        }
        var _TokenCriptografado = _WsLicenca.Get_Acesso(_Chave, _CodigoCliente.ToString().PadLeft(4, '0') + _Sistema.ToString().PadLeft(4, '0'));

        _WsLicenca.InserirEmpresaNotasFiscais(_CodigoCliente, _Chave, _identificacaoServidor, _TokenCriptografado, idIntegracao, cnpj);
    }
}
