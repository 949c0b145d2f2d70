#pragma warning disable 1591

namespace SyvaVia.wsgosoft {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.ComponentModel;
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9032.0")]
    [DebuggerStepThroughAttribute()]
    [DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WsLicencaSoap", Namespace="http://licensing.example/webservices/")]
    public class WsLicenca : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback Get_AcessoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Get_AtivacaoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Get_ProximaValidacaoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Le_LicencaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Le_Licenca_ADMOperationCompleted;
        
        private System.Threading.SendOrPostCallback Chaves_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback AtualizaInfo_GerenciadorProcessosOperationCompleted;
        
        private System.Threading.SendOrPostCallback AtualizaInfo_GerenciadorProcessosIntegradorOperationCompleted;
        
        private System.Threading.SendOrPostCallback FaturamentoDiarioPartiuOperationCompleted;
        
        private System.Threading.SendOrPostCallback VerificaAcessoClienteOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExecutarAcessoClienteOperationCompleted;
        
        private System.Threading.SendOrPostCallback DesabilitarEmpresaNotasFiscaisOperationCompleted;
        
        private System.Threading.SendOrPostCallback ExcluirEmpresaNotasFiscaisOperationCompleted;
        
        private System.Threading.SendOrPostCallback HabilitarEmpresaNotasFiscaisOperationCompleted;
        
        private System.Threading.SendOrPostCallback InserirEmpresaNotasFiscaisOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public WsLicenca() {
            this.Url = global::SyvaVia.Properties.Settings.Default.SyvaVia_wsgosoft_WsLicenca;
            if ((this.IsLocalFileSystemWebService(this.Url) == true)) {
                this.UseDefaultCredentials = true;
                this.useDefaultCredentialsSetExplicitly = false;
            }
            else {
                this.useDefaultCredentialsSetExplicitly = true;
            }
        }
        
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
        
        public event Get_AcessoCompletedEventHandler Get_AcessoCompleted;
        
        public event Get_AtivacaoCompletedEventHandler Get_AtivacaoCompleted;
        
        public event Get_ProximaValidacaoCompletedEventHandler Get_ProximaValidacaoCompleted;
        
        public event Le_LicencaCompletedEventHandler Le_LicencaCompleted;
        
        public event Le_Licenca_ADMCompletedEventHandler Le_Licenca_ADMCompleted;
        
        public event Chaves_ListaCompletedEventHandler Chaves_ListaCompleted;
        
        public event AtualizaInfo_GerenciadorProcessosCompletedEventHandler AtualizaInfo_GerenciadorProcessosCompleted;
        
        public event AtualizaInfo_GerenciadorProcessosIntegradorCompletedEventHandler AtualizaInfo_GerenciadorProcessosIntegradorCompleted;
        
        public event FaturamentoDiarioPartiuCompletedEventHandler FaturamentoDiarioPartiuCompleted;
        
        public event VerificaAcessoClienteCompletedEventHandler VerificaAcessoClienteCompleted;
        
        public event ExecutarAcessoClienteCompletedEventHandler ExecutarAcessoClienteCompleted;
        
        public event DesabilitarEmpresaNotasFiscaisCompletedEventHandler DesabilitarEmpresaNotasFiscaisCompleted;
        
        public event ExcluirEmpresaNotasFiscaisCompletedEventHandler ExcluirEmpresaNotasFiscaisCompleted;
        
        public event HabilitarEmpresaNotasFiscaisCompletedEventHandler HabilitarEmpresaNotasFiscaisCompleted;
        
        public event InserirEmpresaNotasFiscaisCompletedEventHandler InserirEmpresaNotasFiscaisCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/Get_Acesso", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string Get_Acesso(string usuario, string senha) {
            object[] results = this.Invoke("Get_Acesso", new object[] {
                        usuario,
                        senha});
            return ((string)(results[0]));
        }
        
        public void Get_AcessoAsync(string usuario, string senha) {
            this.Get_AcessoAsync(usuario, senha, null);
        }
        
        public void Get_AcessoAsync(string usuario, string senha, object userState) {
            if ((this.Get_AcessoOperationCompleted == null)) {
                this.Get_AcessoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGet_AcessoOperationCompleted);
            }
            this.InvokeAsync("Get_Acesso", new object[] {
                        usuario,
                        senha}, this.Get_AcessoOperationCompleted, userState);
        }
        
        private void OnGet_AcessoOperationCompleted(object arg) {
            if ((this.Get_AcessoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Get_AcessoCompleted(this, new Get_AcessoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/Get_Ativacao", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] Get_Ativacao(int Cliente, int Sistema, string Chave_Acesso, string Identificacao, string token) {
            object[] results = this.Invoke("Get_Ativacao", new object[] {
                        Cliente,
                        Sistema,
                        Chave_Acesso,
                        Identificacao,
                        token});
            return ((string[])(results[0]));
        }
        
        public void Get_AtivacaoAsync(int Cliente, int Sistema, string Chave_Acesso, string Identificacao, string token) {
            this.Get_AtivacaoAsync(Cliente, Sistema, Chave_Acesso, Identificacao, token, null);
        }
        
        public void Get_AtivacaoAsync(int Cliente, int Sistema, string Chave_Acesso, string Identificacao, string token, object userState) {
            if ((this.Get_AtivacaoOperationCompleted == null)) {
                this.Get_AtivacaoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGet_AtivacaoOperationCompleted);
            }
            this.InvokeAsync("Get_Ativacao", new object[] {
                        Cliente,
                        Sistema,
                        Chave_Acesso,
                        Identificacao,
                        token}, this.Get_AtivacaoOperationCompleted, userState);
        }
        
        private void OnGet_AtivacaoOperationCompleted(object arg) {
            if ((this.Get_AtivacaoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Get_AtivacaoCompleted(this, new Get_AtivacaoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/Get_ProximaValidacao", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.DateTime Get_ProximaValidacao(string token) {
            object[] results = this.Invoke("Get_ProximaValidacao", new object[] {
                        token});
            return ((System.DateTime)(results[0]));
        }
        
        public void Get_ProximaValidacaoAsync(string token) {
            this.Get_ProximaValidacaoAsync(token, null);
        }
        
        public void Get_ProximaValidacaoAsync(string token, object userState) {
            if ((this.Get_ProximaValidacaoOperationCompleted == null)) {
                this.Get_ProximaValidacaoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnGet_ProximaValidacaoOperationCompleted);
            }
            this.InvokeAsync("Get_ProximaValidacao", new object[] {
                        token}, this.Get_ProximaValidacaoOperationCompleted, userState);
        }
        
        private void OnGet_ProximaValidacaoOperationCompleted(object arg) {
            if ((this.Get_ProximaValidacaoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Get_ProximaValidacaoCompleted(this, new Get_ProximaValidacaoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/Le_Licenca", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] Le_Licenca(int Cliente, int Sistema, string Chave_Acesso, string Identificacao, string token) {
            object[] results = this.Invoke("Le_Licenca", new object[] {
                        Cliente,
                        Sistema,
                        Chave_Acesso,
                        Identificacao,
                        token});
            return ((string[])(results[0]));
        }
        
        public void Le_LicencaAsync(int Cliente, int Sistema, string Chave_Acesso, string Identificacao, string token) {
            this.Le_LicencaAsync(Cliente, Sistema, Chave_Acesso, Identificacao, token, null);
        }
        
        public void Le_LicencaAsync(int Cliente, int Sistema, string Chave_Acesso, string Identificacao, string token, object userState) {
            if ((this.Le_LicencaOperationCompleted == null)) {
                this.Le_LicencaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLe_LicencaOperationCompleted);
            }
            this.InvokeAsync("Le_Licenca", new object[] {
                        Cliente,
                        Sistema,
                        Chave_Acesso,
                        Identificacao,
                        token}, this.Le_LicencaOperationCompleted, userState);
        }
        
        private void OnLe_LicencaOperationCompleted(object arg) {
            if ((this.Le_LicencaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Le_LicencaCompleted(this, new Le_LicencaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/Le_Licenca_ADM", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] Le_Licenca_ADM(int Cliente) {
            object[] results = this.Invoke("Le_Licenca_ADM", new object[] {
                        Cliente});
            return ((string[])(results[0]));
        }
        
        public void Le_Licenca_ADMAsync(int Cliente) {
            this.Le_Licenca_ADMAsync(Cliente, null);
        }
        
        public void Le_Licenca_ADMAsync(int Cliente, object userState) {
            if ((this.Le_Licenca_ADMOperationCompleted == null)) {
                this.Le_Licenca_ADMOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLe_Licenca_ADMOperationCompleted);
            }
            this.InvokeAsync("Le_Licenca_ADM", new object[] {
                        Cliente}, this.Le_Licenca_ADMOperationCompleted, userState);
        }
        
        private void OnLe_Licenca_ADMOperationCompleted(object arg) {
            if ((this.Le_Licenca_ADMCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Le_Licenca_ADMCompleted(this, new Le_Licenca_ADMCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/Chaves_Lista", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Chaves_Lista(int Sistema, string IdentificadorChaves, string token) {
            object[] results = this.Invoke("Chaves_Lista", new object[] {
                        Sistema,
                        IdentificadorChaves,
                        token});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void Chaves_ListaAsync(int Sistema, string IdentificadorChaves, string token) {
            this.Chaves_ListaAsync(Sistema, IdentificadorChaves, token, null);
        }
        
        public void Chaves_ListaAsync(int Sistema, string IdentificadorChaves, string token, object userState) {
            if ((this.Chaves_ListaOperationCompleted == null)) {
                this.Chaves_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnChaves_ListaOperationCompleted);
            }
            this.InvokeAsync("Chaves_Lista", new object[] {
                        Sistema,
                        IdentificadorChaves,
                        token}, this.Chaves_ListaOperationCompleted, userState);
        }
        
        private void OnChaves_ListaOperationCompleted(object arg) {
            if ((this.Chaves_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Chaves_ListaCompleted(this, new Chaves_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/AtualizaInfo_GerenciadorProcessos", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AtualizaInfo_GerenciadorProcessos(int Cliente, int Sistema, string Chave, string IdentServidor, string gp_servidor, string gp_versao, string token) {
            this.Invoke("AtualizaInfo_GerenciadorProcessos", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        gp_servidor,
                        gp_versao,
                        token});
        }
        
        public void AtualizaInfo_GerenciadorProcessosAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string gp_servidor, string gp_versao, string token) {
            this.AtualizaInfo_GerenciadorProcessosAsync(Cliente, Sistema, Chave, IdentServidor, gp_servidor, gp_versao, token, null);
        }
        
        public void AtualizaInfo_GerenciadorProcessosAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string gp_servidor, string gp_versao, string token, object userState) {
            if ((this.AtualizaInfo_GerenciadorProcessosOperationCompleted == null)) {
                this.AtualizaInfo_GerenciadorProcessosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizaInfo_GerenciadorProcessosOperationCompleted);
            }
            this.InvokeAsync("AtualizaInfo_GerenciadorProcessos", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        gp_servidor,
                        gp_versao,
                        token}, this.AtualizaInfo_GerenciadorProcessosOperationCompleted, userState);
        }
        
        private void OnAtualizaInfo_GerenciadorProcessosOperationCompleted(object arg) {
            if ((this.AtualizaInfo_GerenciadorProcessosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizaInfo_GerenciadorProcessosCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/AtualizaInfo_GerenciadorProcessosIntegrador", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AtualizaInfo_GerenciadorProcessosIntegrador(int Cliente, int Sistema, string Chave, string IdentServidor, string gp_servidor, string gp_versao, string token, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<System.DateTime> gp_integrador_ultAcesso) {
            this.Invoke("AtualizaInfo_GerenciadorProcessosIntegrador", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        gp_servidor,
                        gp_versao,
                        token,
                        gp_integrador_ultAcesso});
        }
        
        public void AtualizaInfo_GerenciadorProcessosIntegradorAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string gp_servidor, string gp_versao, string token, System.Nullable<System.DateTime> gp_integrador_ultAcesso) {
            this.AtualizaInfo_GerenciadorProcessosIntegradorAsync(Cliente, Sistema, Chave, IdentServidor, gp_servidor, gp_versao, token, gp_integrador_ultAcesso, null);
        }
        
        public void AtualizaInfo_GerenciadorProcessosIntegradorAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string gp_servidor, string gp_versao, string token, System.Nullable<System.DateTime> gp_integrador_ultAcesso, object userState) {
            if ((this.AtualizaInfo_GerenciadorProcessosIntegradorOperationCompleted == null)) {
                this.AtualizaInfo_GerenciadorProcessosIntegradorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizaInfo_GerenciadorProcessosIntegradorOperationCompleted);
            }
            this.InvokeAsync("AtualizaInfo_GerenciadorProcessosIntegrador", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        gp_servidor,
                        gp_versao,
                        token,
                        gp_integrador_ultAcesso}, this.AtualizaInfo_GerenciadorProcessosIntegradorOperationCompleted, userState);
        }
        
        private void OnAtualizaInfo_GerenciadorProcessosIntegradorOperationCompleted(object arg) {
            if ((this.AtualizaInfo_GerenciadorProcessosIntegradorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizaInfo_GerenciadorProcessosIntegradorCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/FaturamentoDiarioPartiu", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void FaturamentoDiarioPartiu(string token, int cod_cliente, System.Data.DataTable oDt_Resumo) {
            this.Invoke("FaturamentoDiarioPartiu", new object[] {
                        token,
                        cod_cliente,
                        oDt_Resumo});
        }
        
        public void FaturamentoDiarioPartiuAsync(string token, int cod_cliente, System.Data.DataTable oDt_Resumo) {
            this.FaturamentoDiarioPartiuAsync(token, cod_cliente, oDt_Resumo, null);
        }
        
        public void FaturamentoDiarioPartiuAsync(string token, int cod_cliente, System.Data.DataTable oDt_Resumo, object userState) {
            if ((this.FaturamentoDiarioPartiuOperationCompleted == null)) {
                this.FaturamentoDiarioPartiuOperationCompleted = new System.Threading.SendOrPostCallback(this.OnFaturamentoDiarioPartiuOperationCompleted);
            }
            this.InvokeAsync("FaturamentoDiarioPartiu", new object[] {
                        token,
                        cod_cliente,
                        oDt_Resumo}, this.FaturamentoDiarioPartiuOperationCompleted, userState);
        }
        
        private void OnFaturamentoDiarioPartiuOperationCompleted(object arg) {
            if ((this.FaturamentoDiarioPartiuCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.FaturamentoDiarioPartiuCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/VerificaAcessoCliente", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string VerificaAcessoCliente(string token, int cod_cliente, int sistema, string host) {
            object[] results = this.Invoke("VerificaAcessoCliente", new object[] {
                        token,
                        cod_cliente,
                        sistema,
                        host});
            return ((string)(results[0]));
        }
        
        public void VerificaAcessoClienteAsync(string token, int cod_cliente, int sistema, string host) {
            this.VerificaAcessoClienteAsync(token, cod_cliente, sistema, host, null);
        }
        
        public void VerificaAcessoClienteAsync(string token, int cod_cliente, int sistema, string host, object userState) {
            if ((this.VerificaAcessoClienteOperationCompleted == null)) {
                this.VerificaAcessoClienteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVerificaAcessoClienteOperationCompleted);
            }
            this.InvokeAsync("VerificaAcessoCliente", new object[] {
                        token,
                        cod_cliente,
                        sistema,
                        host}, this.VerificaAcessoClienteOperationCompleted, userState);
        }
        
        private void OnVerificaAcessoClienteOperationCompleted(object arg) {
            if ((this.VerificaAcessoClienteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VerificaAcessoClienteCompleted(this, new VerificaAcessoClienteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/ExecutarAcessoCliente", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string ExecutarAcessoCliente(string token, int cliente, int sistema, string host, string codigo) {
            object[] results = this.Invoke("ExecutarAcessoCliente", new object[] {
                        token,
                        cliente,
                        sistema,
                        host,
                        codigo});
            return ((string)(results[0]));
        }
        
        public void ExecutarAcessoClienteAsync(string token, int cliente, int sistema, string host, string codigo) {
            this.ExecutarAcessoClienteAsync(token, cliente, sistema, host, codigo, null);
        }
        
        public void ExecutarAcessoClienteAsync(string token, int cliente, int sistema, string host, string codigo, object userState) {
            if ((this.ExecutarAcessoClienteOperationCompleted == null)) {
                this.ExecutarAcessoClienteOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExecutarAcessoClienteOperationCompleted);
            }
            this.InvokeAsync("ExecutarAcessoCliente", new object[] {
                        token,
                        cliente,
                        sistema,
                        host,
                        codigo}, this.ExecutarAcessoClienteOperationCompleted, userState);
        }
        
        private void OnExecutarAcessoClienteOperationCompleted(object arg) {
            if ((this.ExecutarAcessoClienteCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExecutarAcessoClienteCompleted(this, new ExecutarAcessoClienteCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/DesabilitarEmpresaNotasFiscais", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DesabilitarEmpresaNotasFiscais(int codigoCliente, string chave, string identServidor, string token, string idIntegracao) {
            this.Invoke("DesabilitarEmpresaNotasFiscais", new object[] {
                        codigoCliente,
                        chave,
                        identServidor,
                        token,
                        idIntegracao});
        }
        
        public void DesabilitarEmpresaNotasFiscaisAsync(int codigoCliente, string chave, string identServidor, string token, string idIntegracao) {
            this.DesabilitarEmpresaNotasFiscaisAsync(codigoCliente, chave, identServidor, token, idIntegracao, null);
        }
        
        public void DesabilitarEmpresaNotasFiscaisAsync(int codigoCliente, string chave, string identServidor, string token, string idIntegracao, object userState) {
            if ((this.DesabilitarEmpresaNotasFiscaisOperationCompleted == null)) {
                this.DesabilitarEmpresaNotasFiscaisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDesabilitarEmpresaNotasFiscaisOperationCompleted);
            }
            this.InvokeAsync("DesabilitarEmpresaNotasFiscais", new object[] {
                        codigoCliente,
                        chave,
                        identServidor,
                        token,
                        idIntegracao}, this.DesabilitarEmpresaNotasFiscaisOperationCompleted, userState);
        }
        
        private void OnDesabilitarEmpresaNotasFiscaisOperationCompleted(object arg) {
            if ((this.DesabilitarEmpresaNotasFiscaisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DesabilitarEmpresaNotasFiscaisCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/ExcluirEmpresaNotasFiscais", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void ExcluirEmpresaNotasFiscais(int codigoCliente, string chave, string identServidor, string token, string idIntegracao) {
            this.Invoke("ExcluirEmpresaNotasFiscais", new object[] {
                        codigoCliente,
                        chave,
                        identServidor,
                        token,
                        idIntegracao});
        }
        
        public void ExcluirEmpresaNotasFiscaisAsync(int codigoCliente, string chave, string identServidor, string token, string idIntegracao) {
            this.ExcluirEmpresaNotasFiscaisAsync(codigoCliente, chave, identServidor, token, idIntegracao, null);
        }
        
        public void ExcluirEmpresaNotasFiscaisAsync(int codigoCliente, string chave, string identServidor, string token, string idIntegracao, object userState) {
            if ((this.ExcluirEmpresaNotasFiscaisOperationCompleted == null)) {
                this.ExcluirEmpresaNotasFiscaisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnExcluirEmpresaNotasFiscaisOperationCompleted);
            }
            this.InvokeAsync("ExcluirEmpresaNotasFiscais", new object[] {
                        codigoCliente,
                        chave,
                        identServidor,
                        token,
                        idIntegracao}, this.ExcluirEmpresaNotasFiscaisOperationCompleted, userState);
        }
        
        private void OnExcluirEmpresaNotasFiscaisOperationCompleted(object arg) {
            if ((this.ExcluirEmpresaNotasFiscaisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.ExcluirEmpresaNotasFiscaisCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/HabilitarEmpresaNotasFiscais", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void HabilitarEmpresaNotasFiscais(int codigoCliente, string chave, string identServidor, string token, string idIntegracao) {
            this.Invoke("HabilitarEmpresaNotasFiscais", new object[] {
                        codigoCliente,
                        chave,
                        identServidor,
                        token,
                        idIntegracao});
        }
        
        public void HabilitarEmpresaNotasFiscaisAsync(int codigoCliente, string chave, string identServidor, string token, string idIntegracao) {
            this.HabilitarEmpresaNotasFiscaisAsync(codigoCliente, chave, identServidor, token, idIntegracao, null);
        }
        
        public void HabilitarEmpresaNotasFiscaisAsync(int codigoCliente, string chave, string identServidor, string token, string idIntegracao, object userState) {
            if ((this.HabilitarEmpresaNotasFiscaisOperationCompleted == null)) {
                this.HabilitarEmpresaNotasFiscaisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnHabilitarEmpresaNotasFiscaisOperationCompleted);
            }
            this.InvokeAsync("HabilitarEmpresaNotasFiscais", new object[] {
                        codigoCliente,
                        chave,
                        identServidor,
                        token,
                        idIntegracao}, this.HabilitarEmpresaNotasFiscaisOperationCompleted, userState);
        }
        
        private void OnHabilitarEmpresaNotasFiscaisOperationCompleted(object arg) {
            if ((this.HabilitarEmpresaNotasFiscaisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.HabilitarEmpresaNotasFiscaisCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://licensing.example/webservices/InserirEmpresaNotasFiscais", RequestNamespace="http://licensing.example/webservices/", ResponseNamespace="http://licensing.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void InserirEmpresaNotasFiscais(int codigoCliente, string chave, string identServidor, string token, string idIntegracao, decimal cnpj) {
            this.Invoke("InserirEmpresaNotasFiscais", new object[] {
                        codigoCliente,
                        chave,
                        identServidor,
                        token,
                        idIntegracao,
                        cnpj});
        }
        
        public void InserirEmpresaNotasFiscaisAsync(int codigoCliente, string chave, string identServidor, string token, string idIntegracao, decimal cnpj) {
            this.InserirEmpresaNotasFiscaisAsync(codigoCliente, chave, identServidor, token, idIntegracao, cnpj, null);
        }
        
        public void InserirEmpresaNotasFiscaisAsync(int codigoCliente, string chave, string identServidor, string token, string idIntegracao, decimal cnpj, object userState) {
            if ((this.InserirEmpresaNotasFiscaisOperationCompleted == null)) {
                this.InserirEmpresaNotasFiscaisOperationCompleted = new System.Threading.SendOrPostCallback(this.OnInserirEmpresaNotasFiscaisOperationCompleted);
            }
            this.InvokeAsync("InserirEmpresaNotasFiscais", new object[] {
                        codigoCliente,
                        chave,
                        identServidor,
                        token,
                        idIntegracao,
                        cnpj}, this.InserirEmpresaNotasFiscaisOperationCompleted, userState);
        }
        
        private void OnInserirEmpresaNotasFiscaisOperationCompleted(object arg) {
            if ((this.InserirEmpresaNotasFiscaisCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.InserirEmpresaNotasFiscaisCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        public new void CancelAsync(object userState) {
            base.CancelAsync(userState);
        }
        
        private bool IsLocalFileSystemWebService(string url) {
            if (((url == null) 
                        || (url == string.Empty))) {
                return false;
            }
            System.Uri wsUri = new System.Uri(url);
            if (((wsUri.Port >= 1024) 
                        && (string.Compare(wsUri.Host, "localHost", System.StringComparison.OrdinalIgnoreCase) == 0))) {
                return true;
            }
            return false;
        }
    }
}

#pragma warning restore 1591
