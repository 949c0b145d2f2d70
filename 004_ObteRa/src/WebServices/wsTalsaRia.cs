/*
 * Publishes back-office operations as ASMX SOAP web methods: cheque issue and printing for
 * condominiums, the management ledger and rentals, cheque models, banks and accounts, registry
 * lookups, parameters, licensing, the audit log, invoices and a document catalog. Each method
 * creates a new worker object and passes the caller's user where that constructor takes one. The
 * remaining arguments go through unchanged or padded with fixed defaults. Every DataTable result
 * passes through T, while DataSet, array and scalar results return as produced. Apart from the
 * SOAP header field, no state lives in the class between calls.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using SyvaVia;

/// <summary>
/// Serviço dos complementos (TalsaRia / SyraNor / GoRelatorio / GarviRix): cada operação chama a
/// classe que faz o trabalho (Cheques, TaloesCheque, ContasBancarias, TabelaBancos, Locador,
/// AcessoCondominios, NotasFiscais, Catalogo_Documentos, ParamSistema, GoLOG, LotesRps, ModelosCheque,
/// LogImpressaoCheque, ReportsDataBase ...).
/// O usuário vem do parâmetro de cada operação; a conexão, do web.config.
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(Name = "wsTalsaRiaSoap", ConformsTo = WsiProfiles.BasicProfile1_1)]
[ToolboxItem(false)]
public partial class wsTalsaRia : System.Web.Services.WebService
{
    /// <summary>
    /// ASP.NET binds the incoming SOAP header to this field because each web method names it in its
    /// SoapHeader attribute. The field must stay public under exactly this name, or ASMX cannot
    /// bind the header. A new operation that needs the header must carry the same attribute.
    /// </summary>
    public AutenticaWs AutenticaWsValue;

    /// <summary>
    /// Single funnel for DataTable results: every DataTable-returning operation in both partial
    /// files wraps its result in this call. A change to WsUtility.Nomear therefore reaches all of
    /// them at once.
    /// </summary>
    private static DataTable T(DataTable tabela)
    {
        return WsUtility.Nomear(tabela);
    }

    #region Cheques - Condomínio

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ProcessaEmissaoCheque(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, int? Gerente, int? Condominio, string Bloco, int? ContaContabil, string Favorecido, string TipoPagto, DateTime Data_Emissao, string Usuario, string identifCliente)
    {
        // Condominium flow. Gerente, Condominio and ContaContabil are nullable and reach Cheques
        // as given, null included. The _GER and IMV regions repeat this operation set for the
        // management ledger and for rentals, each calling its own Cheques method, so a change in
        // one flow is not shared by the others.
        return T(new Cheques(Usuario).ProcessaEmissaoCheque(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Gerente, Condominio, Bloco, ContaContabil, Favorecido, TipoPagto, Data_Emissao));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool ValidaImpressaoCheque(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente)
    {
        // Returns the Cheques verdict as is. The print steps (validate, start, confirm, cancel,
        // log) are separate SOAP calls, and this class links them only through the ids and numbers
        // the client sends back.
        return new Cheques(Usuario).ValidaImpressaoCheque(id_cheque, data, conta_bancaria, serie, numero);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void LiberaContaBancaria_Cheque(int conta_bancaria, string Usuario, string identifCliente)
    {
        // Only the account is forwarded. Nothing in this class records the release, and repeated
        // calls just reach Cheques again.
        new Cheques(Usuario).LiberaContaBancaria_Cheque(conta_bancaria);
    }

    /// <summary>A conciliação é marcada quando o sistema de conciliação é licenciado.</summary>
    [WebMethod, SoapHeader("AutenticaWsValue")]
    public int Confirma_Emissao_Cheque(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data, string Usuario, string identifCliente)
    {
        // Usuario goes both into the constructor and as an explicit argument. TemConciliacao is
        // queried again on every call rather than cached here.
        return new Cheques(Usuario).Confirma_Emissao_Cheque(id_cheque, conta_bancaria, serie, numero, data, Usuario, TemConciliacao());
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable IniciaImpressaoChequeAvulso(DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente)
    {
        return T(new Cheques(Usuario).IniciaImpressaoChequeAvulso(data, conta_bancaria, serie, numero));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ChequeAvulso_Lista(int id_cheque, int ContaBancaria, DateTime DtIni, DateTime DtFin, int CondoIni, int CondoFin, string Usuario, string identifCliente)
    {
        // CondoIni and CondoFin are plain ints, unlike the nullable filters of the emission query,
        // so neither range end can be sent as null.
        return T(new Cheques(Usuario).ChequeAvulso_Lista(id_cheque, ContaBancaria, DtIni, DtFin, CondoIni, CondoFin));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataSet FichaPagto_ProcessaQuery(int ContaBancaria, string Usuario, string identifCliente)
    {
        // The condominium payment-sheet query lives on AcessoCondominios. The _GER version uses
        // Empresa_Gerencial with an explicit connection string, and the IMV version uses Locador.
        return new AcessoCondominios(Usuario).FichaPagto_ProcessaQuery(ContaBancaria);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void GravarLogChq(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, int Sistema, string Usuario, string identifCliente)
    {
        // The client's system code becomes its sigla through BaseUtility.GetSiglaSistema before
        // logging, whereas the GER and IMV log operations pass fixed siglas. Every cheque field
        // stays the string the client sent.
        new LogImpressaoCheque(Usuario).Gravar(BaseUtility.GetSiglaSistema(Sistema), ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso);
    }

    #endregion

    #region Cheques - Gerencial

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ProcessaEmissaoCheque_GER(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, int? Empresa, string Favorecido, string TipoPagto, DateTime Data_Emissao, string Usuario, string identifCliente)
    {
        // Management-ledger variant: a single nullable Empresa takes the place of the
        // condominium's Gerente, Condominio, Bloco and ContaContabil filters.
        return T(new Cheques(Usuario).ProcessaEmissaoCheque_GER(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Empresa, Favorecido, TipoPagto, Data_Emissao));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool ValidaImpressaoCheque_GER(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente)
    {
        return new Cheques(Usuario).ValidaImpressaoCheque_GER(id_cheque, data, conta_bancaria, serie, numero);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void LiberaContaBancaria_Cheque_GER(int conta_bancaria, string Usuario, string identifCliente)
    {
        new Cheques(Usuario).LiberaContaBancaria_Cheque_GER(conta_bancaria);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public int Confirma_Emissao_Cheque_GER(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data, string Usuario, string identifCliente)
    {
        // Same licence lookup as the condominium confirmation, evaluated on each call.
        return new Cheques(Usuario).Confirma_Emissao_Cheque_GER(id_cheque, conta_bancaria, serie, numero, data, Usuario, TemConciliacao());
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable IniciaImpressaoChequeAvulso_GER(DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente)
    {
        return T(new Cheques(Usuario).IniciaImpressaoChequeAvulso_GER(data, conta_bancaria, serie, numero));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ChequeAvulso_Lista_GER(int id_cheque, int ContaBancaria, DateTime DtIni, DateTime DtFin, int EmpresaIni, int EmpreFin, string Usuario, string identifCliente)
    {
        // EmpresaIni and EmpreFin take the place of the condominium range and, like it, are
        // required ints.
        return T(new Cheques(Usuario).ChequeAvulso_Lista_GER(id_cheque, ContaBancaria, DtIni, DtFin, EmpresaIni, EmpreFin));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataSet FichaPagto_ProcessaQueryGer(int ContaBancaria, string Usuario, string identifCliente)
    {
        // Unlike its sibling operations, this builds Empresa_Gerencial from the BaseUtility
        // connection string as well as the user.
        return new Empresa_Gerencial(BaseUtility.Retorna_StringConexao(), Usuario).FichaPagto_ProcessaQueryGer(ContaBancaria);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void GravarLogChq_GER(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, string Usuario, string identifCliente)
    {
        // Uses the fixed sigla "GER" instead of a caller-supplied system code; this operation has
        // no Sistema parameter.
        new LogImpressaoCheque(Usuario).Gravar("GER", ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso);
    }

    #endregion

    #region Cheques - Imóveis

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ProcessaEmissaoChequeIMV(DateTime DataInicial, DateTime DataFinal, int ContaBancariaLancamentos, int ContaBancariaEmissao, int? Gerente, int? Imovel, int? Locador, int? Contrato, int? ContaContabil, string Favorecido, string TipoPagto, DateTime Data_Emissao, string Usuario, string identifCliente)
    {
        // Rental variant: Imovel, Locador and Contrato replace the condominium's Condominio and
        // Bloco, while Gerente and ContaContabil remain. All of them are nullable.
        return T(new Cheques(Usuario).ProcessaEmissaoChequeIMV(DataInicial, DataFinal, ContaBancariaLancamentos, ContaBancariaEmissao, Gerente, Imovel, Locador, Contrato, ContaContabil, Favorecido, TipoPagto, Data_Emissao));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool ValidaImpressaoChequeIMV(int id_cheque, DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente)
    {
        return new Cheques(Usuario).ValidaImpressaoChequeIMV(id_cheque, data, conta_bancaria, serie, numero);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void LiberaContaBancaria_ChequeIMV(int conta_bancaria, string Usuario, string identifCliente)
    {
        new Cheques(Usuario).LiberaContaBancaria_ChequeIMV(conta_bancaria);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public int Confirma_Emissao_ChequeIMV(int id_cheque, int conta_bancaria, string serie, int numero, DateTime data, string Usuario, string identifCliente)
    {
        return new Cheques(Usuario).Confirma_Emissao_ChequeIMV(id_cheque, conta_bancaria, serie, numero, data, Usuario, TemConciliacao());
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable IniciaImpressaoChequeAvulsoIMV(DateTime data, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente)
    {
        return T(new Cheques(Usuario).IniciaImpressaoChequeAvulsoIMV(data, conta_bancaria, serie, numero));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ChequeAvulso_ListaIMV(int id_cheque, int ContaBancaria, DateTime DtIni, DateTime DtFin, int LocaIni, int LocaFin, string Usuario, string identifCliente)
    {
        return T(new Cheques(Usuario).ChequeAvulso_ListaIMV(id_cheque, ContaBancaria, DtIni, DtFin, LocaIni, LocaFin));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataSet FichaPagto_ProcessaQueryImv(int ContaBancaria, string Usuario, string identifCliente)
    {
        // The rental payment-sheet query is on Locador, built from the user alone.
        return new Locador(Usuario).FichaPagto_ProcessaQueryImv(ContaBancaria);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void GravarLogChqIMV(string ContaBancaria, string Serie, string Cheque, string Nominal, string Valor, string Data, string NumeroFicha, bool Cancel, bool ChequeAvulso, string Usuario, string identifCliente)
    {
        // Logged under the fixed sigla "IMV", mirroring the management-ledger log.
        new LogImpressaoCheque(Usuario).Gravar("IMV", ContaBancaria, Serie, Cheque, Nominal, Valor, Data, NumeroFicha, Cancel, ChequeAvulso);
    }

    #endregion

    #region Cheques - comuns

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public object[] ProximoCheque(int conta_bancaria, object serie, int? numero, string Usuario, string identifCliente)
    {
        // Shared by all three flows. serie is typed object and numero is nullable, both passed
        // untouched, and the object[] comes back as Cheques.ProximoCheque builds it, so that
        // method alone defines its element layout.
        return new Cheques(Usuario).ProximoCheque(conta_bancaria, serie, numero);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Cancela_Cheque(int id_cheque, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente)
    {
        // Cancellation is common to every flow; Usuario is passed again as an argument besides the
        // constructor.
        new Cheques(Usuario).Cancela_Cheque(id_cheque, conta_bancaria, serie, numero, Usuario);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Atualiza_Cheque_Aux(int id_cheque, string favorecido, decimal valor, string Usuario, string identifCliente)
    {
        // valor is decimal, which SOAP carries as xs:decimal, so the amount reaches Cheques
        // without binary floating-point rounding.
        new Cheques(Usuario).Atualiza_Cheque_Aux(id_cheque, favorecido, valor);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Atualiza_Lanctos_Cheque_Aux(int id_cheque, int nrolancto, decimal valor, string Usuario, string identifCliente)
    {
        new Cheques(Usuario).Atualiza_Lanctos_Cheque_Aux(id_cheque, nrolancto, valor);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public string Cheque_Avulso_Verifica_Saldo(int id_cheque, string Usuario, string identifCliente)
    {
        // Returns whatever text Cheques builds for the avulso balance check, unchanged.
        return new Cheques(Usuario).Cheque_Avulso_Verifica_Saldo(id_cheque);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarChequesLoockup(int conta_bancaria, int nro_talao, int? cheque_inicial, int? cheque_final, bool? disponiveis, string Usuario, string identifCliente)
    {
        // Account and talão number are required, while the cheque range and disponiveis may be
        // null and are forwarded as such.
        return T(new Cheques(Usuario).ListarChequesLoockup(conta_bancaria, nro_talao, cheque_inicial, cheque_final, disponiveis));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarTaloesLoockup(int conta_bancaria, int? talao_inicial, int? talao_final, int? disponiveis, string Usuario, string identifCliente)
    {
        // disponiveis is int? here but bool? in ListarChequesLoockup. Each is forwarded in its own
        // type, to TaloesCheque and to Cheques respectively.
        return T(new TaloesCheque(Usuario).ListarTaloesLoockup(conta_bancaria, talao_inicial, talao_final, disponiveis));
    }

    private static bool TemConciliacao()
    {
        // Casts the TelmerixSystems.Conciliacaoweb enum member to its int code, the same form
        // Tem_Sistema receives from clients. A new LicencaFuncionalidades is built on each call.
        return new LicencaFuncionalidades().Tem_Sistema((int)TelmerixSystems.Conciliacaoweb);
    }

    #endregion

    #region Modelos de cheque

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public byte[] Modelo_Cheque_Banco(int banco, bool Matricial, string identifCliente, string usuario)
    {
        // ModelosCheque is built with no user or connection arguments. The model returns as raw
        // bytes, which ASMX carries as base64 in the SOAP message.
        return new ModelosCheque().Modelo_Cheque_Banco(banco, Matricial);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public byte[] Modelo_Cheque_ContaBancaria(int Conta, bool Matricial, string identifCliente, string usuario)
    {
        return new ModelosCheque().Modelo_Cheque_ContaBancaria(Conta, Matricial);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Grava_Modelo_Cheque(int Banco, int Conta, bool Matricial, byte[] Modelo, string identifCliente, string usuario)
    {
        // Saving takes Banco, Conta and Matricial with the bytes, while deletion and the
        // per-account read address a model by Conta and Matricial only.
        new ModelosCheque().Grava_Modelo_Cheque(Banco, Conta, Matricial, Modelo);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void ExcluiModeloCheque(int Conta, bool Matricial, string identifCliente, string usuario)
    {
        new ModelosCheque().ExcluiModeloCheque(Conta, Matricial);
    }

    #endregion

    #region Bancos e contas bancárias

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable BancosLista(int? codbancoini, int? codbancofin, string nomebanco, string identifCliente, string usuario)
    {
        return T(new TabelaBancos().BancosLista(codbancoini, codbancofin, nomebanco));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable BancosListaModeloCheque(int codbancoini, int codbancofin, string identifCliente, string usuario)
    {
        // Unlike BancosLista, both ends of the bank range are required ints here.
        return T(new TabelaBancos().BancosListaModeloCheque(codbancoini, codbancofin));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarContasBancarias(int? codigo_inicial, int? codigo_final, int? cod_banco, int? conta_lider, int? condominio, int? empresa, int? cliente, bool? disponiveis, int cod_sistema, string usuario, string identifCliente)
    {
        // Maps the client's system code to the control value: 85 gives 0, 88 gives 1 and 82 gives
        // 2. Any other code, for example 99, gives null, which is forwarded as null.
        int? controle = cod_sistema == 85 ? 0 : cod_sistema == 88 ? 1 : cod_sistema == 82 ? 2 : (int?)null;
        // Arguments are reordered for ContasBancarias. The sixth position gets a literal null,
        // controle comes seventh, and empresa and cliente move after disponiveis, so keep this
        // mapping in step with either signature.
        return T(new ContasBancarias(usuario).ListarContasBancarias(codigo_inicial, codigo_final, cod_banco, conta_lider, condominio, null, controle, disponiveis, empresa, cliente));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarContasBancariasModeloCheque(int cod_banco, string identifCliente, string usuario)
    {
        return T(new ContasBancarias(usuario).ListarContasBancariasModeloCheque(cod_banco));
    }

    #endregion

    #region Condomínios, empresas, locação

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaCondominios(bool? Ativa, string Nome, int? cta_vinc, int? cod_plano, string Usuario, string identifCliente)
    {
        // Usuario goes to the constructor and again as the first argument of ListaCondominios.
        return T(new AcessoCondominios(Usuario).ListaCondominios(Usuario, Ativa, Nome, cta_vinc, cod_plano));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaCondo(int CondoIni, int CondoFin, string Usuario, string identifCliente)
    {
        return T(new AcessoCondominios(Usuario).ListaCondo(CondoIni, CondoFin));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarBlocos(int Condominio, string Bloco, string Nome, string Usuario, string identifCliente)
    {
        return T(new AcessoCondominios(Usuario).ListarBlocos(Condominio, Bloco, Nome));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool Verifica_Condo(int condominio, string usuario, string identifCliente)
    {
        return new AcessoCondominios(usuario).Verifica_Condo(condominio);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public string[] Pesquisa_Condominio(long Inscricao, string usuario, string identifCliente)
    {
        // ToArray turns the sequence from Pesquisa_Condominio into the string[] this operation
        // declares. Pesquisa_Locador and the ParamSistema lists below follow the same pattern.
        return new AcessoCondominios(usuario).Pesquisa_Condominio(Inscricao).ToArray();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public string Pesquisa_Condo(int codigo, string usuario, string identifCliente)
    {
        return new AcessoCondominios(usuario).Pesquisa_Condo(codigo);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable VerificaNrContasPagar(decimal nrolancto, string tipo, string usuario, string identifCliente)
    {
        return T(new AcessoCondominios(usuario).VerificaNrContasPagar(nrolancto, tipo));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaEmpresas(int? codigo, string nome, decimal? cnpj, string Usuario, string identifCliente)
    {
        // Empresa_Gerencial again receives the connection string explicitly, and cnpj stays a
        // nullable decimal.
        return T(new Empresa_Gerencial(BaseUtility.Retorna_StringConexao(), Usuario).ListaEmpresas(codigo, nome, cnpj));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarGerentes(int? Gerente_ini, int? Gerente_Fin, string nome, string identifCliente, string usuario)
    {
        return T(new Gerentes().ListarGerentes(Gerente_ini, Gerente_Fin, nome));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarFavorecidos(int? iCodigo_ini, int? iCodigo_fin, string sNome, decimal? cnpj_cpf, string identifCliente, string usuario)
    {
        // The fifth argument of ListarFavorecidos is always null from this operation.
        return T(new Favorecido().ListarFavorecidos(iCodigo_ini, iCodigo_fin, sNome, cnpj_cpf, null));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaEmpresasNF(int? codigo, string nome, decimal? cnpj, bool? integra_gerencial, string Usuario, string Application, string identifCliente)
    {
        // Reads from EmpresaNf rather than Empresa_Gerencial, with integra_gerencial as the extra
        // nullable filter.
        return T(new EmpresaNf().ListaEmpresas(codigo, nome, cnpj, integra_gerencial));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarClientes_Loockup(int? CodigoInicial, int? CodigoFinal, string Nome, char TipoPessoa, decimal? CnpjCpf, bool? Condomino, bool? Conselho, bool? Locador, bool? Locatario, bool? Fiador, string identifCliente, string usuario)
    {
        // TipoPessoa is a non-nullable char, so a value must always be sent, while the range,
        // CnpjCpf and role flags are nullable. All of them go to Clientes.ListarClient in the same
        // order.
        return T(new Clientes().ListarClient(CodigoInicial, CodigoFinal, Nome, TipoPessoa, CnpjCpf, Condomino, Conselho, Locador, Locatario, Fiador));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool Verifica_Locador(int locador, string usuario, string identifCliente)
    {
        // Usuario is passed both to the Locador constructor and as an argument.
        return new Locador(usuario).Verifica_Locador(locador, usuario);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public string[] Pesquisa_Locador(long Inscricao, string identifCliente, string usuario)
    {
        return new Locador(usuario).Pesquisa_Locador(Inscricao).ToArray();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public string Pesquisa_Locad(int codigo, string identifCliente, string usuario)
    {
        return new Locador(usuario).Pesquisa_Locad(codigo);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ContratoLista(int? ContratoIni, int? ContratoFin, int? TipoLocacao, int? Classificacao, bool? Baixados, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ContratoLista(ContratoIni, ContratoFin, TipoLocacao, Classificacao, Baixados));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ContratoLista_Imoveis(int? Imovel, string Endereco, string Bairro, decimal? Cep, bool? Baixados, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ContratoLista_Imoveis(Imovel, Endereco, Bairro, Cep, Baixados));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ContratoLista_Locatario(int? Locatario, string Nome, decimal? CnpjCpf, bool? Baixados, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ContratoLista_Locatario(Locatario, Nome, CnpjCpf, Baixados));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ContratoLista_Locador(int? Locador, string Nome, decimal? CnpjCpf, bool? Baixados, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ContratoLista_Locador(Locador, Nome, CnpjCpf, Baixados));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ContratoLista_Fiador(int? Fiador, string Nome, decimal? CnpjCpf, bool? Baixados, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ContratoLista_Fiador(Fiador, Nome, CnpjCpf, Baixados));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ContratoLista_Edificio(string Edificio, bool? Baixados, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ContratoLista_Edificio(Edificio, Baixados));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaLocatariosLookup(int? iLocatarioInicial, int? iLocatarioFinal, string sNome, string cnpj_cpf, bool? bContratosBaixados, int? iCodContrato, bool bTipoLista, char? Tppessoa, string Usuario, string identifCliente)
    {
        // cnpj_cpf is a string here, while the contract listings take a decimal CnpjCpf. Each is
        // forwarded in the type received.
        return T(new Locador(Usuario).ListaLocatariosLookup(iLocatarioInicial, iLocatarioFinal, sNome, cnpj_cpf, bContratosBaixados, iCodContrato, bTipoLista, Tppessoa));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaFiadoresLookup(int? iFiadorInicial, int? iFiadorFinal, string sNome, string cnpj_cpf, bool? bContratosBaixados, int? iCodContrato, bool bTipoLista, char? Tppessoa, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ListaFiadoresLookup(iFiadorInicial, iFiadorFinal, sNome, cnpj_cpf, bContratosBaixados, iCodContrato, bTipoLista, Tppessoa));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarLocadores_Loockup(int? iLocadorInicial, int? iLocadorFinal, string sNome, char? cTipoPessoa, string cnpj_cpf, bool? IncluirAtivos, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ListarLocadores_Loockup(iLocadorInicial, iLocadorFinal, sNome, cTipoPessoa, cnpj_cpf, IncluirAtivos));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ImoveisListaLK(int? codigoInicial, int? codigoFinal, string endereco, int tipo, bool vagos, bool alugados, bool baixados, int? locador, string Usuario, string identifCliente)
    {
        // tipo and the three state flags vagos, alugados and baixados are required values; only
        // the code range and locador may be null.
        return T(new Locador(Usuario).ImoveisListaLK(codigoInicial, codigoFinal, endereco, tipo, vagos, alugados, baixados, locador));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarClassificacao(int? codigoInicial, int? codigoFinal, string descricao, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ListarClassificacao(codigoInicial, codigoFinal, descricao));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarTiposLK(int? codigoInicial, int? codigoFinal, string descricao, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ListarTiposLK(codigoInicial, codigoFinal, descricao));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarTiposImoveis_LK(int? codigoInicial, int? codigoFinal, string descricao, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).ListarTiposImoveis_LK(codigoInicial, codigoFinal, descricao));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable Listar_PlanoDeContasIMV(int? Cod_Plano, int? Tpconta, string Usuario, string identifCliente)
    {
        return T(new Locador(Usuario).Listar_PlanoDeContasIMV(Cod_Plano, Tpconta));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable Listar_PlanoDeContas(string Tipo, int? Condominio, int? Cod_Plano, string identifCliente, string usuario)
    {
        // Five plan-of-accounts operations with near-identical names differ in source. This one
        // uses PlanoDeContas with type and condominium, and the next uses PlanoDeContas with a
        // plan only. Then come a PlanoDeContas analysis with a reduced code, Locador for the IMV
        // plan, and PlanoDeContasIMV with a reduced code.
        return T(new PlanoDeContas().ListarPlanoDeContas(Tipo, Condominio, Cod_Plano));
    }


    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarPlano_DeContas(int? Cod_Plano, string identifCliente, string usuario)
    {
        // The cast gives the null the type int?, so overload resolution has a typed first argument
        // instead of an untyped null.
        return T(new PlanoDeContas().ListarPlanoDeContas((int?)null, Cod_Plano));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarPlanoDe_Contas(int? Cod_Plano, int? Cod_Reduzido, string identifCliente, string usuario)
    {
        // The analysis query gets an empty string and a null as its first two arguments, so only
        // plan and reduced code come from the client.
        return T(new PlanoDeContas().ListarPlanoDeContasAnalise("", null, Cod_Plano, Cod_Reduzido));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarPlano_DeContasIMV(int? Cod_Plano, string identifCliente, string usuario)
    {
        // Same call as Listar_PlanoDeContasIMV with Tpconta fixed to null.
        return T(new Locador(usuario).Listar_PlanoDeContasIMV(Cod_Plano, null));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarPlanoDe_ContasIMV(int? Cod_Plano, int? Cod_Reduzido, string identifCliente, string usuario)
    {
        // Goes to PlanoDeContasIMV, not Locador, when a reduced code is part of the query.
        return T(new PlanoDeContasIMV().ListarPlanoDeContas(Cod_Plano, Cod_Reduzido));
    }

    #endregion

    #region Usuários, parâmetros e log

    /// <summary>Os dados do editor de relatórios: uma tabela por linha "SP" da classe (ReportsDataBase).</summary>
    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataSet CriarDataBase(DataTable oDt, string identifCliente, string usuario)
    {
        // oDt from the client reaches ReportsDataBase unchanged, and the DataSet returned is not
        // passed through T.
        return new ReportsDataBase().CriarDataBase(oDt);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaUsuarios(int Sistema, string usuario, string identifCliente)
    {
        // Both the system code and the caller's user go to ListaUsuarios; the Usuario object
        // itself is built without arguments.
        return T(new Usuario().ListaUsuarios(Sistema, usuario));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public object[] ListaParametrosValor(int Codigo, string Chave, int Sistema, string identifCliente, string usuario)
    {
        return new ParamSistema().ListaParametrosValor(Codigo, Chave, Sistema).ToArray();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public object[] ListaParam(int Codigo, string Chave, int Sistema, string identifCliente, string usuario)
    {
        // ListaParam and ListaParametros call different ParamSistema.ListaParametros overloads.
        // This one takes three arguments and its sequence becomes object[], while the other takes
        // the code alone and returns a DataTable.
        return new ParamSistema().ListaParametros(Codigo, Chave, Sistema).ToArray();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public object[] ListaParametros_Sistema(int Codigo, string Chave, string SiglaSistema, string identifCliente, string usuario)
    {
        // Identifies the system by sigla string instead of the int code used by the neighbouring
        // parameter operations.
        return new ParamSistema().ListaParametros_Sistema(Codigo, Chave, SiglaSistema).ToArray();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaParametros(int Codigo, string identifCliente, string usuario)
    {
        return T(new ParamSistema().ListaParametros(Codigo));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaValoresParametros(int Codigo, string Chave, int sistema, string identifCliente, string usuario)
    {
        return T(new ParamSistema().ListaValoresParametros(Codigo, Chave, sistema));
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void GravaParametros(string Tp, int Codigo, string Chave, string Valor, byte[] Img, int sistema, string identifCliente, string usuario)
    {
        // Img arrives base64-encoded in the SOAP message and is decoded by ASP.NET into bytes
        // before GravaParametros receives it with Tp, the key and the text value.
        new ParamSistema().GravaParametros(Tp, Codigo, Chave, Valor, Img, sistema);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Excluir_Param(int Codigo, string Chave, int sistema, string identifCliente, string usuario)
    {
        new ParamSistema().Excluir_Param(Codigo, Chave, sistema);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool ExisteParametrosLicenciado(string identifCliente, string usuario)
    {
        return new ParamSistema().ExisteParametrosLicenciado();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public object[] SIGADMServico_CHAVE(string identifCliente, string usuario)
    {
        return new ParamSistema().SIGADMServico_CHAVE().ToArray();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool Tem_Sistema(int CodSistema, string identifCliente, string usuario)
    {
        // Same licence lookup as TemConciliacao, but with the system code supplied by the client.
        return new LicencaFuncionalidades().Tem_Sistema(CodSistema);
    }

    /// <summary>aux_compl only marks a log sent by the complementos; the values are stored as given.</summary>
    [WebMethod, SoapHeader("AutenticaWsValue")]
    public int GravarLog(bool aux_compl, int Sistema, string Usuario, string Funcao, char Operacao, object Valor_anterior, object Valor_atual, int origem, int? codigo1, int? codigo2, string codigo3, string codigo4, string codigo5, string codigo6, DateTime? data_ini, DateTime? data_fin, string ocorrencia, string identifCliente)
    {
        // Returns the int that GoLOG.Gravar produces. Valor_anterior and Valor_atual are typed
        // object, so their values keep whatever XML type the client sends.
        return new GoLOG().Gravar(Sistema, Usuario, Funcao, Operacao, Valor_anterior, Valor_atual, origem, codigo1, codigo2, codigo3, codigo4, codigo5, codigo6, data_ini, data_fin, ocorrencia);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListarLog(string Usuario, int? Sistema, string Funcao, DateTime? DataIni, DateTime? DataFin, string Operacao, int? id, int? origem, int? codigo1, string codigo3, string codigo5, bool log, DateTime? HoraIni, DateTime? HoraFin, bool criterio1, bool criterio3, bool criterio5, string identifCliente)
    {
        // Forwards every filter in order and adds a literal null as the last GoLOG.Listar
        // argument.
        return T(new GoLOG().Listar(Usuario, Sistema, Funcao, DataIni, DataFin, Operacao, id, origem, codigo1, codigo3, codigo5, log, HoraIni, HoraFin, criterio1, criterio3, criterio5, null));
    }

    #endregion

    #region Notas fiscais

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable ListaNotasFiscais(int empresa, int? nota_ini, int? nota_fin, DateTime? dt_ini, DateTime? dt_fin, string situacao, string usuario, string identifCliente)
    {
        // Passes null as the final ListaNotasFiscais argument; situacao stays a string filter.
        return T(new NotasFiscais(usuario).ListaNotasFiscais(empresa, nota_ini, nota_fin, dt_ini, dt_fin, situacao, null));
    }


    [WebMethod, SoapHeader("AutenticaWsValue")]
    public string ListarMunicipiosIntegracaoNotasFiscais(string identifCliente)
    {
        // The municipality list comes back as the single string that MunicipiosIntegracaoNfse
        // builds.
        return new MunicipiosIntegracaoNfse().ListarMunicipiosIntegracao();
    }

    #endregion

    #region Catálogo de documentos

    private static Catalogo_Documentos Catalogo(string usuario, int sistema)
    {
        // Every catalog operation gets a fresh Catalogo_Documentos bound to connection string,
        // user and system. No instance is shared, so a property set on one does not carry into
        // another call.
        return new Catalogo_Documentos(BaseUtility.Retorna_StringConexao(), usuario, sistema);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public DataTable Lista_Tipo_Arquivo(int sistema, string identifCliente, string usuario)
    {
        return T(Catalogo(usuario, sistema).Lista_Tipo_Arquivo());
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public decimal Inserir_DocumentoCatalogo(int tipo_arquivo, string titulo, string usuario, int sistema, string identifCliente)
    {
        // Creates the entry from type and title only; the other text fields go as empty strings,
        // the nullable value as null and both flags false. The decimal returned goes back to the
        // client unchanged.
        return Catalogo(usuario, sistema).InserirCatalogo_Documentos(tipo_arquivo, titulo, string.Empty, null, string.Empty, false, false);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Inserir_Documento_Catalogo(string usuario, int sistema, decimal id_catalogo, string NomeArquivo, byte[] documento, string Extensao, int Sequencia, decimal? id_docto, bool regravar, string nomeOriginal, string identifCliente)
    {
        Catalogo_Documentos catalogo = Catalogo(usuario, sistema);
        // IdentifCliente has to be set on this same instance before Inserir_Documento_Catalogo
        // runs, and this is the only catalog operation that hands identifCliente to the worker.
        catalogo.IdentifCliente = identifCliente;
        catalogo.Inserir_Documento_Catalogo(id_catalogo, NomeArquivo, documento, Extensao, Sequencia, id_docto, regravar, nomeOriginal);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void AlterarCatalogo_Documentos(string usuario, int sistema, decimal id, int tipo_arquivo, string titulo, string descricao, int? sequencia, string auxiliar, bool vinc_diver_lanctos, string identifCliente)
    {
        Catalogo(usuario, sistema).AlterarCatalogo_Documentos(id, tipo_arquivo, titulo, descricao, sequencia, auxiliar, vinc_diver_lanctos);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Vincular_Documentos_Lancamento(string usuario, int sistema, decimal lancamento, decimal id_catalogo, string origem, string nometela, string identifCliente)
    {
        // The invariant culture keeps "." as the decimal separator whatever the server culture, so
        // 12.5 becomes "12.5" and not "12,5" under a pt-BR locale. sistema is also passed a second
        // time as an argument.
        Catalogo(usuario, sistema).Vincular_Documentos_Lancamento(lancamento, id_catalogo.ToString(System.Globalization.CultureInfo.InvariantCulture), origem, nometela, sistema);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool Catalogo_Existe(decimal id, int sistema, string identifCliente, string usuario)
    {
        return Catalogo(usuario, sistema).Catalogo_Existe(id);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public bool Catalogo_Tem_Documento(decimal id, string identifCliente, string usuario)
    {
        // Takes the system from BaseUtility.GetCodigoSistema rather than from the caller, as do
        // the three catalog operations after it.
        return Catalogo(usuario, BaseUtility.GetCodigoSistema()).Catalogo_Tem_Documento(id);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Catalogo_Informacoes_Inserir(string id, string chave, string valor, string identifCliente, string usuario)
    {
        Catalogo(usuario, BaseUtility.GetCodigoSistema()).Catalogo_Informacoes_Inserir(id, chave, valor);
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public void Catalogo_Mapa(string identifCliente, string usuario)
    {
        Catalogo(usuario, BaseUtility.GetCodigoSistema()).Catalogo_Mapa();
    }

    [WebMethod, SoapHeader("AutenticaWsValue")]
    public string Fornecedor_Mapa(string cod_orgao, string identifCliente, string usuario)
    {
        return Catalogo(usuario, BaseUtility.GetCodigoSistema()).Fornecedor_Mapa(cod_orgao);
    }

    #endregion
}
