namespace SyraNor.wsTalsaRia {
    using System.Diagnostics;
    using System.Web.Services;
    using System.ComponentModel;
    using System.Web.Services.Protocols;
    using System;
    using System.Xml.Serialization;
    using System.Data;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="wsTalsaRiaSoap", Namespace="http://tempuri.org/")]
    public partial class wsTalsaRia : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AutenticaWs autenticaWsValueField;
        
        private System.Threading.SendOrPostCallback BancosListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback BancosListaModeloChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarChequesLoockupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProximoChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback Cancela_ChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback Atualiza_Cheque_AuxOperationCompleted;
        
        private System.Threading.SendOrPostCallback Atualiza_Lanctos_Cheque_AuxOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProcessaEmissaoChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidaImpressaoChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback LiberaContaBancaria_ChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback Confirma_Emissao_ChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GravarLogChqOperationCompleted;
        
        private System.Threading.SendOrPostCallback IniciaImpressaoChequeAvulsoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChequeAvulso_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Cheque_Avulso_Verifica_SaldoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ProcessaEmissaoCheque_GEROperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidaImpressaoCheque_GEROperationCompleted;
        
        private System.Threading.SendOrPostCallback LiberaContaBancaria_Cheque_GEROperationCompleted;
        
        private System.Threading.SendOrPostCallback Confirma_Emissao_Cheque_GEROperationCompleted;
        
        private System.Threading.SendOrPostCallback GravarLogChq_GEROperationCompleted;
        
        private System.Threading.SendOrPostCallback IniciaImpressaoChequeAvulso_GEROperationCompleted;
        
        private System.Threading.SendOrPostCallback ChequeAvulso_Lista_GEROperationCompleted;
        
        private System.Threading.SendOrPostCallback ProcessaEmissaoChequeIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback ValidaImpressaoChequeIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback LiberaContaBancaria_ChequeIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback Confirma_Emissao_ChequeIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback GravarLogChqIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback IniciaImpressaoChequeAvulsoIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback ChequeAvulso_ListaIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback Modelo_Cheque_BancoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Modelo_Cheque_ContaBancariaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Grava_Modelo_ChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExcluiModeloChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaCondominiosOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaCondoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarContasBancariasOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarContasBancariasModeloChequeOperationCompleted;
        
        private System.Threading.SendOrPostCallback GravarLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarLogOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaParametrosOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaParamOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaParametros_SistemaOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaParametrosValorOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaValoresParametrosOperationCompleted;
        
        private System.Threading.SendOrPostCallback GravaParametrosOperationCompleted;
        
        private System.Threading.SendOrPostCallback Excluir_ParamOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExisteParametrosLicenciadoOperationCompleted;
        
        private System.Threading.SendOrPostCallback SIGADMServico_CHAVEOperationCompleted;
        
        private System.Threading.SendOrPostCallback Tem_SistemaOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarBlocosOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarClientes_LoockupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ContratoListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback ContratoLista_ImoveisOperationCompleted;
        
        private System.Threading.SendOrPostCallback ContratoLista_LocatarioOperationCompleted;
        
        private System.Threading.SendOrPostCallback ContratoLista_LocadorOperationCompleted;
        
        private System.Threading.SendOrPostCallback ContratoLista_FiadorOperationCompleted;
        
        private System.Threading.SendOrPostCallback ContratoLista_EdificioOperationCompleted;
        
        private System.Threading.SendOrPostCallback Lista_Tipo_ArquivoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Catalogo_ExisteOperationCompleted;
        
        private System.Threading.SendOrPostCallback Catalogo_Tem_DocumentoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Catalogo_Informacoes_InserirOperationCompleted;
        
        private System.Threading.SendOrPostCallback Catalogo_MapaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Fornecedor_MapaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Verifica_CondoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Verifica_LocadorOperationCompleted;
        
        private System.Threading.SendOrPostCallback Pesquisa_CondominioOperationCompleted;
        
        private System.Threading.SendOrPostCallback Pesquisa_CondoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Pesquisa_LocadorOperationCompleted;
        
        private System.Threading.SendOrPostCallback Pesquisa_LocadOperationCompleted;
        
        private System.Threading.SendOrPostCallback Inserir_Documento_CatalogoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Inserir_DocumentoCatalogoOperationCompleted;
        
        private System.Threading.SendOrPostCallback AlterarCatalogo_DocumentosOperationCompleted;
        
        private System.Threading.SendOrPostCallback Vincular_Documentos_LancamentoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaEmpresasOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaEmpresasNFOperationCompleted;
        
        private System.Threading.SendOrPostCallback EmpresaNfse_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarFavorecidosOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaFiadoresLookupOperationCompleted;
        
        private System.Threading.SendOrPostCallback FichaPagto_ProcessaQueryOperationCompleted;
        
        private System.Threading.SendOrPostCallback FichaPagto_ProcessaQueryImvOperationCompleted;
        
        private System.Threading.SendOrPostCallback FichaPagto_ProcessaQueryGerOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarGerentesOperationCompleted;
        
        private System.Threading.SendOrPostCallback ImoveisListaLKOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarTiposImoveis_LKOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarClassificacaoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarTiposLKOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarLocadores_LoockupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaLocatariosLookupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaNotasFiscaisOperationCompleted;
        
        private System.Threading.SendOrPostCallback Listar_PlanoDeContasOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarPlano_DeContasOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarPlanoDe_ContasOperationCompleted;
        
        private System.Threading.SendOrPostCallback Listar_PlanoDeContasIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarPlano_DeContasIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarPlanoDe_ContasIMVOperationCompleted;
        
        private System.Threading.SendOrPostCallback VerificaNrContasPagarOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarTaloesLoockupOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListaUsuariosOperationCompleted;
        
        private System.Threading.SendOrPostCallback CriarDataBaseOperationCompleted;
        
        private System.Threading.SendOrPostCallback LotesRps_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback LotesRps_OperacaoOperationCompleted;
        
        private System.Threading.SendOrPostCallback GravarInfoNfseOperationCompleted;
        
        private System.Threading.SendOrPostCallback GravarProtocoloRpsOperationCompleted;
        
        private System.Threading.SendOrPostCallback RetirarProtocoloRpsOperationCompleted;
        
        private System.Threading.SendOrPostCallback NotasFiscais_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback AtualizarUltLoteOperationCompleted;
        
        private System.Threading.SendOrPostCallback PathArquivoPagEletronicoOperationCompleted;
        
        private System.Threading.SendOrPostCallback ArquivosPagEletronicoOperationCompleted;
        
        private System.Threading.SendOrPostCallback InfoStorageOperationCompleted;
        
        private System.Threading.SendOrPostCallback ListarMunicipiosIntegracaoNotasFiscaisOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        /// <remarks/>
        public wsTalsaRia() {
            this.Url = global::SyraNor.Properties.Settings.Default.SyraNor_wsTalsaRia_wsTalsaRia;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        public AutenticaWs AutenticaWsValue {
            get {
                return this.autenticaWsValueField;
            }
            set {
                this.autenticaWsValueField = value;
            }
        }
        
        /// <remarks/>
        public new string Url {
            get {
                return base.Url;
            }
            set {
                if ((((this.IsLocalFileSystemWebService(base.Url) == true) 
                            && (this.useDefaultCredentialsSetExplicitly == false)) 
                            && (this.IsLocalFileSystemWebService(value) == false))) {
                    base.UseDefaultCredentials = false;
                }
                base.Url = value;
            }
        }
        
        public new bool UseDefaultCredentials {
            get {
                return base.UseDefaultCredentials;
            }
            set {
                base.UseDefaultCredentials = value;
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
        /// <remarks/>
        public event BancosListaCompletedEventHandler BancosListaCompleted;
        
        /// <remarks/>
        public event BancosListaModeloChequeCompletedEventHandler BancosListaModeloChequeCompleted;
        
        /// <remarks/>
        public event ListarChequesLoockupCompletedEventHandler ListarChequesLoockupCompleted;
        
        /// <remarks/>
        public event ProximoChequeCompletedEventHandler ProximoChequeCompleted;
        
        /// <remarks/>
        public event Cancela_ChequeCompletedEventHandler Cancela_ChequeCompleted;
        
        /// <remarks/>
        public event Atualiza_Cheque_AuxCompletedEventHandler Atualiza_Cheque_AuxCompleted;
        
        /// <remarks/>
        public event Atualiza_Lanctos_Cheque_AuxCompletedEventHandler Atualiza_Lanctos_Cheque_AuxCompleted;
        
        /// <remarks/>
        public event ProcessaEmissaoChequeCompletedEventHandler ProcessaEmissaoChequeCompleted;
        
        /// <remarks/>
        public event ValidaImpressaoChequeCompletedEventHandler ValidaImpressaoChequeCompleted;
        
        /// <remarks/>
        public event LiberaContaBancaria_ChequeCompletedEventHandler LiberaContaBancaria_ChequeCompleted;
        
        /// <remarks/>
        public event Confirma_Emissao_ChequeCompletedEventHandler Confirma_Emissao_ChequeCompleted;
        
        /// <remarks/>
        public event GravarLogChqCompletedEventHandler GravarLogChqCompleted;
        
        /// <remarks/>
        public event IniciaImpressaoChequeAvulsoCompletedEventHandler IniciaImpressaoChequeAvulsoCompleted;
        
        /// <remarks/>
        public event ChequeAvulso_ListaCompletedEventHandler ChequeAvulso_ListaCompleted;
        
        /// <remarks/>
        public event Cheque_Avulso_Verifica_SaldoCompletedEventHandler Cheque_Avulso_Verifica_SaldoCompleted;
        
        /// <remarks/>
        public event ProcessaEmissaoCheque_GERCompletedEventHandler ProcessaEmissaoCheque_GERCompleted;
        
        /// <remarks/>
        public event ValidaImpressaoCheque_GERCompletedEventHandler ValidaImpressaoCheque_GERCompleted;
        
        /// <remarks/>
        public event LiberaContaBancaria_Cheque_GERCompletedEventHandler LiberaContaBancaria_Cheque_GERCompleted;
        
        /// <remarks/>
        public event Confirma_Emissao_Cheque_GERCompletedEventHandler Confirma_Emissao_Cheque_GERCompleted;
        
        /// <remarks/>
        public event GravarLogChq_GERCompletedEventHandler GravarLogChq_GERCompleted;
        
        /// <remarks/>
        public event IniciaImpressaoChequeAvulso_GERCompletedEventHandler IniciaImpressaoChequeAvulso_GERCompleted;
        
        /// <remarks/>
        public event ChequeAvulso_Lista_GERCompletedEventHandler ChequeAvulso_Lista_GERCompleted;
        
        /// <remarks/>
        public event ProcessaEmissaoChequeIMVCompletedEventHandler ProcessaEmissaoChequeIMVCompleted;
        
        /// <remarks/>
        public event ValidaImpressaoChequeIMVCompletedEventHandler ValidaImpressaoChequeIMVCompleted;
        
        /// <remarks/>
        public event LiberaContaBancaria_ChequeIMVCompletedEventHandler LiberaContaBancaria_ChequeIMVCompleted;
        
        /// <remarks/>
        public event Confirma_Emissao_ChequeIMVCompletedEventHandler Confirma_Emissao_ChequeIMVCompleted;
        
        /// <remarks/>
        public event GravarLogChqIMVCompletedEventHandler GravarLogChqIMVCompleted;
        
        /// <remarks/>
        public event IniciaImpressaoChequeAvulsoIMVCompletedEventHandler IniciaImpressaoChequeAvulsoIMVCompleted;
        
        /// <remarks/>
        public event ChequeAvulso_ListaIMVCompletedEventHandler ChequeAvulso_ListaIMVCompleted;
        
        /// <remarks/>
        public event Modelo_Cheque_BancoCompletedEventHandler Modelo_Cheque_BancoCompleted;
        
        /// <remarks/>
        public event Modelo_Cheque_ContaBancariaCompletedEventHandler Modelo_Cheque_ContaBancariaCompleted;
        
        /// <remarks/>
        public event Grava_Modelo_ChequeCompletedEventHandler Grava_Modelo_ChequeCompleted;
        
        /// <remarks/>
        public event ExcluiModeloChequeCompletedEventHandler ExcluiModeloChequeCompleted;
        
        /// <remarks/>
        public event ListaCondominiosCompletedEventHandler ListaCondominiosCompleted;
        
        /// <remarks/>
        public event ListaCondoCompletedEventHandler ListaCondoCompleted;
        
        /// <remarks/>
        public event ListarContasBancariasCompletedEventHandler ListarContasBancariasCompleted;
        
        /// <remarks/>
        public event ListarContasBancariasModeloChequeCompletedEventHandler ListarContasBancariasModeloChequeCompleted;
        
        /// <remarks/>
        public event GravarLogCompletedEventHandler GravarLogCompleted;
        
        /// <remarks/>
        public event ListarLogCompletedEventHandler ListarLogCompleted;
        
        /// <remarks/>
        public event ListaParametrosCompletedEventHandler ListaParametrosCompleted;
        
        /// <remarks/>
        public event ListaParamCompletedEventHandler ListaParamCompleted;
        
        /// <remarks/>
        public event ListaParametros_SistemaCompletedEventHandler ListaParametros_SistemaCompleted;
        
        /// <remarks/>
        public event ListaParametrosValorCompletedEventHandler ListaParametrosValorCompleted;
        
        /// <remarks/>
        public event ListaValoresParametrosCompletedEventHandler ListaValoresParametrosCompleted;
        
        /// <remarks/>
        public event GravaParametrosCompletedEventHandler GravaParametrosCompleted;
        
        /// <remarks/>
        public event Excluir_ParamCompletedEventHandler Excluir_ParamCompleted;
        
        /// <remarks/>
        public event ExisteParametrosLicenciadoCompletedEventHandler ExisteParametrosLicenciadoCompleted;
        
        /// <remarks/>
        public event SIGADMServico_CHAVECompletedEventHandler SIGADMServico_CHAVECompleted;
        
        /// <remarks/>
        public event Tem_SistemaCompletedEventHandler Tem_SistemaCompleted;
        
        /// <remarks/>
        public event ListarBlocosCompletedEventHandler ListarBlocosCompleted;
        
        /// <remarks/>
        public event ListarClientes_LoockupCompletedEventHandler ListarClientes_LoockupCompleted;
        
        /// <remarks/>
        public event ContratoListaCompletedEventHandler ContratoListaCompleted;
        
        /// <remarks/>
        public event ContratoLista_ImoveisCompletedEventHandler ContratoLista_ImoveisCompleted;
        
        /// <remarks/>
        public event ContratoLista_LocatarioCompletedEventHandler ContratoLista_LocatarioCompleted;
        
        /// <remarks/>
        public event ContratoLista_LocadorCompletedEventHandler ContratoLista_LocadorCompleted;
        
        /// <remarks/>
        public event ContratoLista_FiadorCompletedEventHandler ContratoLista_FiadorCompleted;
        
        /// <remarks/>
        public event ContratoLista_EdificioCompletedEventHandler ContratoLista_EdificioCompleted;
        
        /// <remarks/>
        public event Lista_Tipo_ArquivoCompletedEventHandler Lista_Tipo_ArquivoCompleted;
        
        /// <remarks/>
        public event Catalogo_ExisteCompletedEventHandler Catalogo_ExisteCompleted;
        
        /// <remarks/>
        public event Catalogo_Tem_DocumentoCompletedEventHandler Catalogo_Tem_DocumentoCompleted;
        
        /// <remarks/>
        public event Catalogo_Informacoes_InserirCompletedEventHandler Catalogo_Informacoes_InserirCompleted;
        
        /// <remarks/>
        public event Catalogo_MapaCompletedEventHandler Catalogo_MapaCompleted;
        
        /// <remarks/>
        public event Fornecedor_MapaCompletedEventHandler Fornecedor_MapaCompleted;
        
        /// <remarks/>
        public event Verifica_CondoCompletedEventHandler Verifica_CondoCompleted;
        
        /// <remarks/>
        public event Verifica_LocadorCompletedEventHandler Verifica_LocadorCompleted;
        
        /// <remarks/>
        public event Pesquisa_CondominioCompletedEventHandler Pesquisa_CondominioCompleted;
        
        /// <remarks/>
        public event Pesquisa_CondoCompletedEventHandler Pesquisa_CondoCompleted;
        
        /// <remarks/>
        public event Pesquisa_LocadorCompletedEventHandler Pesquisa_LocadorCompleted;
        
        /// <remarks/>
        public event Pesquisa_LocadCompletedEventHandler Pesquisa_LocadCompleted;
        
        /// <remarks/>
        public event Inserir_Documento_CatalogoCompletedEventHandler Inserir_Documento_CatalogoCompleted;
        
        /// <remarks/>
        public event Inserir_DocumentoCatalogoCompletedEventHandler Inserir_DocumentoCatalogoCompleted;
        
        /// <remarks/>
        public event AlterarCatalogo_DocumentosCompletedEventHandler AlterarCatalogo_DocumentosCompleted;
        
        /// <remarks/>
        public event Vincular_Documentos_LancamentoCompletedEventHandler Vincular_Documentos_LancamentoCompleted;
        
        /// <remarks/>
        public event ListaEmpresasCompletedEventHandler ListaEmpresasCompleted;
        
        /// <remarks/>
        public event ListaEmpresasNFCompletedEventHandler ListaEmpresasNFCompleted;
        
        /// <remarks/>
        public event EmpresaNfse_ListaCompletedEventHandler EmpresaNfse_ListaCompleted;
        
        /// <remarks/>
        public event ListarFavorecidosCompletedEventHandler ListarFavorecidosCompleted;
        
        /// <remarks/>
        public event ListaFiadoresLookupCompletedEventHandler ListaFiadoresLookupCompleted;
        
        /// <remarks/>
        public event FichaPagto_ProcessaQueryCompletedEventHandler FichaPagto_ProcessaQueryCompleted;
        
        /// <remarks/>
        public event FichaPagto_ProcessaQueryImvCompletedEventHandler FichaPagto_ProcessaQueryImvCompleted;
        
        /// <remarks/>
        public event FichaPagto_ProcessaQueryGerCompletedEventHandler FichaPagto_ProcessaQueryGerCompleted;
        
        /// <remarks/>
        public event ListarGerentesCompletedEventHandler ListarGerentesCompleted;
        
        /// <remarks/>
        public event ImoveisListaLKCompletedEventHandler ImoveisListaLKCompleted;
        
        /// <remarks/>
        public event ListarTiposImoveis_LKCompletedEventHandler ListarTiposImoveis_LKCompleted;
        
        /// <remarks/>
        public event ListarClassificacaoCompletedEventHandler ListarClassificacaoCompleted;
        
        /// <remarks/>
        public event ListarTiposLKCompletedEventHandler ListarTiposLKCompleted;
        
        /// <remarks/>
        public event ListarLocadores_LoockupCompletedEventHandler ListarLocadores_LoockupCompleted;
        
        /// <remarks/>
        public event ListaLocatariosLookupCompletedEventHandler ListaLocatariosLookupCompleted;
        
        /// <remarks/>
        public event ListaNotasFiscaisCompletedEventHandler ListaNotasFiscaisCompleted;
        
        /// <remarks/>
        public event Listar_PlanoDeContasCompletedEventHandler Listar_PlanoDeContasCompleted;
        
        /// <remarks/>
        public event ListarPlano_DeContasCompletedEventHandler ListarPlano_DeContasCompleted;
        
        /// <remarks/>
        public event ListarPlanoDe_ContasCompletedEventHandler ListarPlanoDe_ContasCompleted;
        
        /// <remarks/>
        public event Listar_PlanoDeContasIMVCompletedEventHandler Listar_PlanoDeContasIMVCompleted;
        
        /// <remarks/>
        public event ListarPlano_DeContasIMVCompletedEventHandler ListarPlano_DeContasIMVCompleted;
        
        /// <remarks/>
        public event ListarPlanoDe_ContasIMVCompletedEventHandler ListarPlanoDe_ContasIMVCompleted;
        
        /// <remarks/>
        public event VerificaNrContasPagarCompletedEventHandler VerificaNrContasPagarCompleted;
        
        /// <remarks/>
        public event ListarTaloesLoockupCompletedEventHandler ListarTaloesLoockupCompleted;
        
        /// <remarks/>
        public event ListaUsuariosCompletedEventHandler ListaUsuariosCompleted;
        
        /// <remarks/>
        public event CriarDataBaseCompletedEventHandler CriarDataBaseCompleted;
        
        /// <remarks/>
        public event LotesRps_ListaCompletedEventHandler LotesRps_ListaCompleted;
        
        /// <remarks/>
        public event LotesRps_OperacaoCompletedEventHandler LotesRps_OperacaoCompleted;
        
        /// <remarks/>
        public event GravarInfoNfseCompletedEventHandler GravarInfoNfseCompleted;
        
        /// <remarks/>
        public event GravarProtocoloRpsCompletedEventHandler GravarProtocoloRpsCompleted;
        
        /// <remarks/>
        public event RetirarProtocoloRpsCompletedEventHandler RetirarProtocoloRpsCompleted;
        
        /// <remarks/>
        public event NotasFiscais_ListaCompletedEventHandler NotasFiscais_ListaCompleted;
        
        /// <remarks/>
        public event AtualizarUltLoteCompletedEventHandler AtualizarUltLoteCompleted;
        
        /// <remarks/>
        public event PathArquivoPagEletronicoCompletedEventHandler PathArquivoPagEletronicoCompleted;
        
        /// <remarks/>
        public event ArquivosPagEletronicoCompletedEventHandler ArquivosPagEletronicoCompleted;
        
        /// <remarks/>
        public event InfoStorageCompletedEventHandler InfoStorageCompleted;
        
        /// <remarks/>
        public event ListarMunicipiosIntegracaoNotasFiscaisCompletedEventHandler ListarMunicipiosIntegracaoNotasFiscaisCompleted;
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/BancosLista", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable BancosLista([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codbancoini, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> codbancofin, string nomebanco, string identifCliente, string usuario) {
            object[] results = this.Invoke("BancosLista", new object[] {
                        codbancoini,
                        codbancofin,
                        nomebanco,
                        identifCliente,
                        usuario});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void BancosListaAsync(System.Nullable<int> codbancoini, System.Nullable<int> codbancofin, string nomebanco, string identifCliente, string usuario) {
            this.BancosListaAsync(codbancoini, codbancofin, nomebanco, identifCliente, usuario, null);
        }
        
        /// <remarks/>
        public void BancosListaAsync(System.Nullable<int> codbancoini, System.Nullable<int> codbancofin, string nomebanco, string identifCliente, string usuario, object userState) {
            if ((this.BancosListaOperationCompleted == null)) {
                this.BancosListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBancosListaOperationCompleted);
            }
            this.InvokeAsync("BancosLista", new object[] {
                        codbancoini,
                        codbancofin,
                        nomebanco,
                        identifCliente,
                        usuario}, this.BancosListaOperationCompleted, userState);
        }
        
        private void OnBancosListaOperationCompleted(object arg) {
            if ((this.BancosListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BancosListaCompleted(this, new BancosListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/BancosListaModeloCheque", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable BancosListaModeloCheque(int codbancoini, int codbancofin, string identifCliente, string usuario) {
            object[] results = this.Invoke("BancosListaModeloCheque", new object[] {
                        codbancoini,
                        codbancofin,
                        identifCliente,
                        usuario});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void BancosListaModeloChequeAsync(int codbancoini, int codbancofin, string identifCliente, string usuario) {
            this.BancosListaModeloChequeAsync(codbancoini, codbancofin, identifCliente, usuario, null);
        }
        
        /// <remarks/>
        public void BancosListaModeloChequeAsync(int codbancoini, int codbancofin, string identifCliente, string usuario, object userState) {
            if ((this.BancosListaModeloChequeOperationCompleted == null)) {
                this.BancosListaModeloChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnBancosListaModeloChequeOperationCompleted);
            }
            this.InvokeAsync("BancosListaModeloCheque", new object[] {
                        codbancoini,
                        codbancofin,
                        identifCliente,
                        usuario}, this.BancosListaModeloChequeOperationCompleted, userState);
        }
        
        private void OnBancosListaModeloChequeOperationCompleted(object arg) {
            if ((this.BancosListaModeloChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.BancosListaModeloChequeCompleted(this, new BancosListaModeloChequeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ListarChequesLoockup", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable ListarChequesLoockup(int conta_bancaria, int nro_talao, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> cheque_inicial, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> cheque_final, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> disponiveis, string Usuario, string identifCliente) {
            object[] results = this.Invoke("ListarChequesLoockup", new object[] {
                        conta_bancaria,
                        nro_talao,
                        cheque_inicial,
                        cheque_final,
                        disponiveis,
                        Usuario,
                        identifCliente});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        public void ListarChequesLoockupAsync(int conta_bancaria, int nro_talao, System.Nullable<int> cheque_inicial, System.Nullable<int> cheque_final, System.Nullable<bool> disponiveis, string Usuario, string identifCliente) {
            this.ListarChequesLoockupAsync(conta_bancaria, nro_talao, cheque_inicial, cheque_final, disponiveis, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void ListarChequesLoockupAsync(int conta_bancaria, int nro_talao, System.Nullable<int> cheque_inicial, System.Nullable<int> cheque_final, System.Nullable<bool> disponiveis, string Usuario, string identifCliente, object userState) {
            if ((this.ListarChequesLoockupOperationCompleted == null)) {
                this.ListarChequesLoockupOperationCompleted = new System.Threading.SendOrPostCallback(this.OnListarChequesLoockupOperationCompleted);
            }
            this.InvokeAsync("ListarChequesLoockup", new object[] {
                        conta_bancaria,
                        nro_talao,
                        cheque_inicial,
                        cheque_final,
                        disponiveis,
                        Usuario,
                        identifCliente}, this.ListarChequesLoockupOperationCompleted, userState);
        }
        
        private void OnListarChequesLoockupOperationCompleted(object arg) {
            if ((this.ListarChequesLoockupCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ListarChequesLoockupCompleted(this, new ListarChequesLoockupCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ProximoCheque", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] ProximoCheque(int conta_bancaria, object serie, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> numero, string Usuario, string identifCliente) {
            object[] results = this.Invoke("ProximoCheque", new object[] {
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente});
            return ((object[])(results[0]));
        }
        
        /// <remarks/>
        public void ProximoChequeAsync(int conta_bancaria, object serie, System.Nullable<int> numero, string Usuario, string identifCliente) {
            this.ProximoChequeAsync(conta_bancaria, serie, numero, Usuario, identifCliente, null);
        }
        
        /// <remarks/>
        public void ProximoChequeAsync(int conta_bancaria, object serie, System.Nullable<int> numero, string Usuario, string identifCliente, object userState) {
            if ((this.ProximoChequeOperationCompleted == null)) {
                this.ProximoChequeOperationCompleted = new System.Threading.SendOrPostCallback(this.OnProximoChequeOperationCompleted);
            }
            this.InvokeAsync("ProximoCheque", new object[] {
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente}, this.ProximoChequeOperationCompleted, userState);
        }
        
        private void OnProximoChequeOperationCompleted(object arg) {
            if ((this.ProximoChequeCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ProximoChequeCompleted(this, new ProximoChequeCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Cancela_Cheque", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void Cancela_Cheque(int id_cheque, int conta_bancaria, string serie, int numero, string Usuario, string identifCliente) {
            this.Invoke("Cancela_Cheque", new object[] {
                        id_cheque,
                        conta_bancaria,
                        serie,
                        numero,
                        Usuario,
                        identifCliente});
        }
    }
}
