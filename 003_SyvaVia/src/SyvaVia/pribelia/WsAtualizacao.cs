#pragma warning disable 1591

namespace SyvaVia.pribelia {
    using System;
    using System.Web.Services;
    using System.Diagnostics;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;
    using System.ComponentModel;
    using System.Data;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="WsAtualizacaoSoap", Namespace="http://updates.example/webservices/")]
    [System.Xml.Serialization.XmlIncludeAttribute(typeof(object[]))]
    public class WsAtualizacao : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private System.Threading.SendOrPostCallback Get_AcessoOperationCompleted;
        
        private System.Threading.SendOrPostCallback AtualizaMenuOperationCompleted;
        
        private System.Threading.SendOrPostCallback AtualizaMenuRelacionaOperationCompleted;
        
        private System.Threading.SendOrPostCallback TemAtualizacaoOperationCompleted;
        
        private System.Threading.SendOrPostCallback AtualizaVersaoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Implementacoes_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Avisos_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Avisos_ListaNovoOperationCompleted;
        
        private System.Threading.SendOrPostCallback Documentos_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Materiais_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Reports_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Reports_Variaveis_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback Reports_Teste_ListaOperationCompleted;
        
        private System.Threading.SendOrPostCallback DadosEstatisticosOperationCompleted;
        
        private System.Threading.SendOrPostCallback DadosRateioOperationCompleted;
        
        private System.Threading.SendOrPostCallback DadosBeneficiosFolhaOperationCompleted;
        
        private System.Threading.SendOrPostCallback DadosPagamentosOperationCompleted;
        
        private System.Threading.SendOrPostCallback DadosServicosOperationCompleted;
        
        private System.Threading.SendOrPostCallback VerificaDataServidorOperationCompleted;
        
        private System.Threading.SendOrPostCallback LogAtualizacaoOperationCompleted;
        
        private System.Threading.SendOrPostCallback AtualizaInfo_DatabasesOperationCompleted;
        
        private System.Threading.SendOrPostCallback RecuperarThrottlingOperationCompleted;
        
        private bool useDefaultCredentialsSetExplicitly;
        
        public WsAtualizacao() {
            this.Url = global::SyvaVia.Properties.Settings.Default.SyvaVia_pribelia_WsAtualizacao;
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
        
        public event AtualizaMenuCompletedEventHandler AtualizaMenuCompleted;
        
        public event AtualizaMenuRelacionaCompletedEventHandler AtualizaMenuRelacionaCompleted;
        
        public event TemAtualizacaoCompletedEventHandler TemAtualizacaoCompleted;
        
        public event AtualizaVersaoCompletedEventHandler AtualizaVersaoCompleted;
        
        public event Implementacoes_ListaCompletedEventHandler Implementacoes_ListaCompleted;
        
        public event Avisos_ListaCompletedEventHandler Avisos_ListaCompleted;
        
        public event Avisos_ListaNovoCompletedEventHandler Avisos_ListaNovoCompleted;
        
        public event Documentos_ListaCompletedEventHandler Documentos_ListaCompleted;
        
        public event Materiais_ListaCompletedEventHandler Materiais_ListaCompleted;
        
        public event Reports_ListaCompletedEventHandler Reports_ListaCompleted;
        
        public event Reports_Variaveis_ListaCompletedEventHandler Reports_Variaveis_ListaCompleted;
        
        public event Reports_Teste_ListaCompletedEventHandler Reports_Teste_ListaCompleted;
        
        public event DadosEstatisticosCompletedEventHandler DadosEstatisticosCompleted;
        
        public event DadosRateioCompletedEventHandler DadosRateioCompleted;
        
        public event DadosBeneficiosFolhaCompletedEventHandler DadosBeneficiosFolhaCompleted;
        
        public event DadosPagamentosCompletedEventHandler DadosPagamentosCompleted;
        
        public event DadosServicosCompletedEventHandler DadosServicosCompleted;
        
        public event VerificaDataServidorCompletedEventHandler VerificaDataServidorCompleted;
        
        public event LogAtualizacaoCompletedEventHandler LogAtualizacaoCompleted;
        
        public event AtualizaInfo_DatabasesCompletedEventHandler AtualizaInfo_DatabasesCompleted;
        
        public event RecuperarThrottlingCompletedEventHandler RecuperarThrottlingCompleted;
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Get_Acesso", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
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
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/AtualizaMenu", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AtualizaMenu(int Cliente, int Sistema, string Chave, string token) {
            object[] results = this.Invoke("AtualizaMenu", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        token});
            return ((string)(results[0]));
        }
        
        public void AtualizaMenuAsync(int Cliente, int Sistema, string Chave, string token) {
            this.AtualizaMenuAsync(Cliente, Sistema, Chave, token, null);
        }
        
        public void AtualizaMenuAsync(int Cliente, int Sistema, string Chave, string token, object userState) {
            if ((this.AtualizaMenuOperationCompleted == null)) {
                this.AtualizaMenuOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizaMenuOperationCompleted);
            }
            this.InvokeAsync("AtualizaMenu", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        token}, this.AtualizaMenuOperationCompleted, userState);
        }
        
        private void OnAtualizaMenuOperationCompleted(object arg) {
            if ((this.AtualizaMenuCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizaMenuCompleted(this, new AtualizaMenuCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/AtualizaMenuRelaciona", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string AtualizaMenuRelaciona(int Cliente, int Sistema, string Chave, string token) {
            object[] results = this.Invoke("AtualizaMenuRelaciona", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        token});
            return ((string)(results[0]));
        }
        
        public void AtualizaMenuRelacionaAsync(int Cliente, int Sistema, string Chave, string token) {
            this.AtualizaMenuRelacionaAsync(Cliente, Sistema, Chave, token, null);
        }
        
        public void AtualizaMenuRelacionaAsync(int Cliente, int Sistema, string Chave, string token, object userState) {
            if ((this.AtualizaMenuRelacionaOperationCompleted == null)) {
                this.AtualizaMenuRelacionaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizaMenuRelacionaOperationCompleted);
            }
            this.InvokeAsync("AtualizaMenuRelaciona", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        token}, this.AtualizaMenuRelacionaOperationCompleted, userState);
        }
        
        private void OnAtualizaMenuRelacionaOperationCompleted(object arg) {
            if ((this.AtualizaMenuRelacionaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizaMenuRelacionaCompleted(this, new AtualizaMenuRelacionaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/TemAtualizacao", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] TemAtualizacao(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token) {
            object[] results = this.Invoke("TemAtualizacao", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token});
            return ((string[])(results[0]));
        }
        
        public void TemAtualizacaoAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token) {
            this.TemAtualizacaoAsync(Cliente, Sistema, Chave, IdentServidor, VersaoAtual, token, null);
        }
        
        public void TemAtualizacaoAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, object userState) {
            if ((this.TemAtualizacaoOperationCompleted == null)) {
                this.TemAtualizacaoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnTemAtualizacaoOperationCompleted);
            }
            this.InvokeAsync("TemAtualizacao", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token}, this.TemAtualizacaoOperationCompleted, userState);
        }
        
        private void OnTemAtualizacaoOperationCompleted(object arg) {
            if ((this.TemAtualizacaoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.TemAtualizacaoCompleted(this, new TemAtualizacaoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/AtualizaVersao", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AtualizaVersao(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, System.DateTime AtualizadoEm, string token) {
            this.Invoke("AtualizaVersao", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        AtualizadoEm,
                        token});
        }
        
        public void AtualizaVersaoAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, System.DateTime AtualizadoEm, string token) {
            this.AtualizaVersaoAsync(Cliente, Sistema, Chave, IdentServidor, VersaoAtual, AtualizadoEm, token, null);
        }
        
        public void AtualizaVersaoAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, System.DateTime AtualizadoEm, string token, object userState) {
            if ((this.AtualizaVersaoOperationCompleted == null)) {
                this.AtualizaVersaoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizaVersaoOperationCompleted);
            }
            this.InvokeAsync("AtualizaVersao", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        AtualizadoEm,
                        token}, this.AtualizaVersaoOperationCompleted, userState);
        }
        
        private void OnAtualizaVersaoOperationCompleted(object arg) {
            if ((this.AtualizaVersaoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizaVersaoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Implementacoes_Lista", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] Implementacoes_Lista(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token) {
            object[] results = this.Invoke("Implementacoes_Lista", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token});
            return ((object[])(results[0]));
        }
        
        public void Implementacoes_ListaAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token) {
            this.Implementacoes_ListaAsync(Cliente, Sistema, Chave, IdentServidor, VersaoAtual, token, null);
        }
        
        public void Implementacoes_ListaAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, object userState) {
            if ((this.Implementacoes_ListaOperationCompleted == null)) {
                this.Implementacoes_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnImplementacoes_ListaOperationCompleted);
            }
            this.InvokeAsync("Implementacoes_Lista", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token}, this.Implementacoes_ListaOperationCompleted, userState);
        }
        
        private void OnImplementacoes_ListaOperationCompleted(object arg) {
            if ((this.Implementacoes_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Implementacoes_ListaCompleted(this, new Implementacoes_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Avisos_Lista", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] Avisos_Lista(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token) {
            object[] results = this.Invoke("Avisos_Lista", new object[] {
                        Cliente,
                        Sistema,
                        dt_ult_aviso,
                        token});
            return ((object[])(results[0]));
        }
        
        public void Avisos_ListaAsync(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token) {
            this.Avisos_ListaAsync(Cliente, Sistema, dt_ult_aviso, token, null);
        }
        
        public void Avisos_ListaAsync(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token, object userState) {
            if ((this.Avisos_ListaOperationCompleted == null)) {
                this.Avisos_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAvisos_ListaOperationCompleted);
            }
            this.InvokeAsync("Avisos_Lista", new object[] {
                        Cliente,
                        Sistema,
                        dt_ult_aviso,
                        token}, this.Avisos_ListaOperationCompleted, userState);
        }
        
        private void OnAvisos_ListaOperationCompleted(object arg) {
            if ((this.Avisos_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Avisos_ListaCompleted(this, new Avisos_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Avisos_ListaNovo", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] Avisos_ListaNovo(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token) {
            object[] results = this.Invoke("Avisos_ListaNovo", new object[] {
                        Cliente,
                        Sistema,
                        dt_ult_aviso,
                        token});
            return ((object[])(results[0]));
        }
        
        public void Avisos_ListaNovoAsync(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token) {
            this.Avisos_ListaNovoAsync(Cliente, Sistema, dt_ult_aviso, token, null);
        }
        
        public void Avisos_ListaNovoAsync(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token, object userState) {
            if ((this.Avisos_ListaNovoOperationCompleted == null)) {
                this.Avisos_ListaNovoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAvisos_ListaNovoOperationCompleted);
            }
            this.InvokeAsync("Avisos_ListaNovo", new object[] {
                        Cliente,
                        Sistema,
                        dt_ult_aviso,
                        token}, this.Avisos_ListaNovoOperationCompleted, userState);
        }
        
        private void OnAvisos_ListaNovoOperationCompleted(object arg) {
            if ((this.Avisos_ListaNovoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Avisos_ListaNovoCompleted(this, new Avisos_ListaNovoCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Documentos_Lista", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public object[] Documentos_Lista(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token) {
            object[] results = this.Invoke("Documentos_Lista", new object[] {
                        Cliente,
                        Sistema,
                        dt_ult_aviso,
                        token});
            return ((object[])(results[0]));
        }
        
        public void Documentos_ListaAsync(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token) {
            this.Documentos_ListaAsync(Cliente, Sistema, dt_ult_aviso, token, null);
        }
        
        public void Documentos_ListaAsync(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token, object userState) {
            if ((this.Documentos_ListaOperationCompleted == null)) {
                this.Documentos_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDocumentos_ListaOperationCompleted);
            }
            this.InvokeAsync("Documentos_Lista", new object[] {
                        Cliente,
                        Sistema,
                        dt_ult_aviso,
                        token}, this.Documentos_ListaOperationCompleted, userState);
        }
        
        private void OnDocumentos_ListaOperationCompleted(object arg) {
            if ((this.Documentos_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Documentos_ListaCompleted(this, new Documentos_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Materiais_Lista", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet Materiais_Lista(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token) {
            object[] results = this.Invoke("Materiais_Lista", new object[] {
                        Cliente,
                        Sistema,
                        dt_ult_aviso,
                        token});
            return ((System.Data.DataSet)(results[0]));
        }
        
        public void Materiais_ListaAsync(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token) {
            this.Materiais_ListaAsync(Cliente, Sistema, dt_ult_aviso, token, null);
        }
        
        public void Materiais_ListaAsync(int Cliente, int Sistema, System.DateTime dt_ult_aviso, string token, object userState) {
            if ((this.Materiais_ListaOperationCompleted == null)) {
                this.Materiais_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnMateriais_ListaOperationCompleted);
            }
            this.InvokeAsync("Materiais_Lista", new object[] {
                        Cliente,
                        Sistema,
                        dt_ult_aviso,
                        token}, this.Materiais_ListaOperationCompleted, userState);
        }
        
        private void OnMateriais_ListaOperationCompleted(object arg) {
            if ((this.Materiais_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Materiais_ListaCompleted(this, new Materiais_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Reports_Lista", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Reports_Lista(int Sistema, string Classe, string Chave, string token) {
            object[] results = this.Invoke("Reports_Lista", new object[] {
                        Sistema,
                        Classe,
                        Chave,
                        token});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void Reports_ListaAsync(int Sistema, string Classe, string Chave, string token) {
            this.Reports_ListaAsync(Sistema, Classe, Chave, token, null);
        }
        
        public void Reports_ListaAsync(int Sistema, string Classe, string Chave, string token, object userState) {
            if ((this.Reports_ListaOperationCompleted == null)) {
                this.Reports_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReports_ListaOperationCompleted);
            }
            this.InvokeAsync("Reports_Lista", new object[] {
                        Sistema,
                        Classe,
                        Chave,
                        token}, this.Reports_ListaOperationCompleted, userState);
        }
        
        private void OnReports_ListaOperationCompleted(object arg) {
            if ((this.Reports_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Reports_ListaCompleted(this, new Reports_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Reports_Variaveis_Lista", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Reports_Variaveis_Lista(int Sistema, string token) {
            object[] results = this.Invoke("Reports_Variaveis_Lista", new object[] {
                        Sistema,
                        token});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void Reports_Variaveis_ListaAsync(int Sistema, string token) {
            this.Reports_Variaveis_ListaAsync(Sistema, token, null);
        }
        
        public void Reports_Variaveis_ListaAsync(int Sistema, string token, object userState) {
            if ((this.Reports_Variaveis_ListaOperationCompleted == null)) {
                this.Reports_Variaveis_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReports_Variaveis_ListaOperationCompleted);
            }
            this.InvokeAsync("Reports_Variaveis_Lista", new object[] {
                        Sistema,
                        token}, this.Reports_Variaveis_ListaOperationCompleted, userState);
        }
        
        private void OnReports_Variaveis_ListaOperationCompleted(object arg) {
            if ((this.Reports_Variaveis_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Reports_Variaveis_ListaCompleted(this, new Reports_Variaveis_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/Reports_Teste_Lista", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Reports_Teste_Lista(int Sistema, string Classe, string Chave, string token) {
            object[] results = this.Invoke("Reports_Teste_Lista", new object[] {
                        Sistema,
                        Classe,
                        Chave,
                        token});
            return ((System.Data.DataTable)(results[0]));
        }
        
        public void Reports_Teste_ListaAsync(int Sistema, string Classe, string Chave, string token) {
            this.Reports_Teste_ListaAsync(Sistema, Classe, Chave, token, null);
        }
        
        public void Reports_Teste_ListaAsync(int Sistema, string Classe, string Chave, string token, object userState) {
            if ((this.Reports_Teste_ListaOperationCompleted == null)) {
                this.Reports_Teste_ListaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnReports_Teste_ListaOperationCompleted);
            }
            this.InvokeAsync("Reports_Teste_Lista", new object[] {
                        Sistema,
                        Classe,
                        Chave,
                        token}, this.Reports_Teste_ListaOperationCompleted, userState);
        }
        
        private void OnReports_Teste_ListaOperationCompleted(object arg) {
            if ((this.Reports_Teste_ListaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.Reports_Teste_ListaCompleted(this, new Reports_Teste_ListaCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/DadosEstatisticos", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DadosEstatisticos(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd1, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd2, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd3, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd4, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd5, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd6, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd7, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd8, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<decimal> Qtd9, string Qtd10, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> Qtd11, string Qtd12) {
            this.Invoke("DadosEstatisticos", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        Qtd1,
                        Qtd2,
                        Qtd3,
                        Qtd4,
                        Qtd5,
                        Qtd6,
                        Qtd7,
                        Qtd8,
                        Qtd9,
                        Qtd10,
                        Qtd11,
                        Qtd12});
        }
        
        public void DadosEstatisticosAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, System.Nullable<int> Qtd1, System.Nullable<int> Qtd2, System.Nullable<int> Qtd3, System.Nullable<int> Qtd4, System.Nullable<int> Qtd5, System.Nullable<int> Qtd6, System.Nullable<int> Qtd7, System.Nullable<int> Qtd8, System.Nullable<decimal> Qtd9, string Qtd10, System.Nullable<int> Qtd11, string Qtd12) {
            this.DadosEstatisticosAsync(Cliente, Sistema, Chave, IdentServidor, VersaoAtual, token, Qtd1, Qtd2, Qtd3, Qtd4, Qtd5, Qtd6, Qtd7, Qtd8, Qtd9, Qtd10, Qtd11, Qtd12, null);
        }
        
        public void DadosEstatisticosAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, System.Nullable<int> Qtd1, System.Nullable<int> Qtd2, System.Nullable<int> Qtd3, System.Nullable<int> Qtd4, System.Nullable<int> Qtd5, System.Nullable<int> Qtd6, System.Nullable<int> Qtd7, System.Nullable<int> Qtd8, System.Nullable<decimal> Qtd9, string Qtd10, System.Nullable<int> Qtd11, string Qtd12, object userState) {
            if ((this.DadosEstatisticosOperationCompleted == null)) {
                this.DadosEstatisticosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDadosEstatisticosOperationCompleted);
            }
            this.InvokeAsync("DadosEstatisticos", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        Qtd1,
                        Qtd2,
                        Qtd3,
                        Qtd4,
                        Qtd5,
                        Qtd6,
                        Qtd7,
                        Qtd8,
                        Qtd9,
                        Qtd10,
                        Qtd11,
                        Qtd12}, this.DadosEstatisticosOperationCompleted, userState);
        }
        
        private void OnDadosEstatisticosOperationCompleted(object arg) {
            if ((this.DadosEstatisticosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DadosEstatisticosCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/DadosRateio", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DadosRateio(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values) {
            this.Invoke("DadosRateio", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        values});
        }
        
        public void DadosRateioAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values) {
            this.DadosRateioAsync(Cliente, Sistema, Chave, IdentServidor, VersaoAtual, token, values, null);
        }
        
        public void DadosRateioAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values, object userState) {
            if ((this.DadosRateioOperationCompleted == null)) {
                this.DadosRateioOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDadosRateioOperationCompleted);
            }
            this.InvokeAsync("DadosRateio", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        values}, this.DadosRateioOperationCompleted, userState);
        }
        
        private void OnDadosRateioOperationCompleted(object arg) {
            if ((this.DadosRateioCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DadosRateioCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/DadosBeneficiosFolha", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DadosBeneficiosFolha(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values) {
            this.Invoke("DadosBeneficiosFolha", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        values});
        }
        
        public void DadosBeneficiosFolhaAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values) {
            this.DadosBeneficiosFolhaAsync(Cliente, Sistema, Chave, IdentServidor, VersaoAtual, token, values, null);
        }
        
        public void DadosBeneficiosFolhaAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values, object userState) {
            if ((this.DadosBeneficiosFolhaOperationCompleted == null)) {
                this.DadosBeneficiosFolhaOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDadosBeneficiosFolhaOperationCompleted);
            }
            this.InvokeAsync("DadosBeneficiosFolha", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        values}, this.DadosBeneficiosFolhaOperationCompleted, userState);
        }
        
        private void OnDadosBeneficiosFolhaOperationCompleted(object arg) {
            if ((this.DadosBeneficiosFolhaCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DadosBeneficiosFolhaCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/DadosPagamentos", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DadosPagamentos(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values) {
            this.Invoke("DadosPagamentos", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        values});
        }
        
        public void DadosPagamentosAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values) {
            this.DadosPagamentosAsync(Cliente, Sistema, Chave, IdentServidor, VersaoAtual, token, values, null);
        }
        
        public void DadosPagamentosAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values, object userState) {
            if ((this.DadosPagamentosOperationCompleted == null)) {
                this.DadosPagamentosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDadosPagamentosOperationCompleted);
            }
            this.InvokeAsync("DadosPagamentos", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        values}, this.DadosPagamentosOperationCompleted, userState);
        }
        
        private void OnDadosPagamentosOperationCompleted(object arg) {
            if ((this.DadosPagamentosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DadosPagamentosCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/DadosServicos", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DadosServicos(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values) {
            this.Invoke("DadosServicos", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        values});
        }
        
        public void DadosServicosAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values) {
            this.DadosServicosAsync(Cliente, Sistema, Chave, IdentServidor, VersaoAtual, token, values, null);
        }
        
        public void DadosServicosAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string VersaoAtual, string token, string values, object userState) {
            if ((this.DadosServicosOperationCompleted == null)) {
                this.DadosServicosOperationCompleted = new System.Threading.SendOrPostCallback(this.OnDadosServicosOperationCompleted);
            }
            this.InvokeAsync("DadosServicos", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        VersaoAtual,
                        token,
                        values}, this.DadosServicosOperationCompleted, userState);
        }
        
        private void OnDadosServicosOperationCompleted(object arg) {
            if ((this.DadosServicosCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.DadosServicosCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/VerificaDataServidor", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool VerificaDataServidor(string token, System.DateTime dtServer) {
            object[] results = this.Invoke("VerificaDataServidor", new object[] {
                        token,
                        dtServer});
            return ((bool)(results[0]));
        }
        
        public void VerificaDataServidorAsync(string token, System.DateTime dtServer) {
            this.VerificaDataServidorAsync(token, dtServer, null);
        }
        
        public void VerificaDataServidorAsync(string token, System.DateTime dtServer, object userState) {
            if ((this.VerificaDataServidorOperationCompleted == null)) {
                this.VerificaDataServidorOperationCompleted = new System.Threading.SendOrPostCallback(this.OnVerificaDataServidorOperationCompleted);
            }
            this.InvokeAsync("VerificaDataServidor", new object[] {
                        token,
                        dtServer}, this.VerificaDataServidorOperationCompleted, userState);
        }
        
        private void OnVerificaDataServidorOperationCompleted(object arg) {
            if ((this.VerificaDataServidorCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.VerificaDataServidorCompleted(this, new VerificaDataServidorCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/LogAtualizacao", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void LogAtualizacao(int Cliente, int Sistema, string Chave, string IdentServidor, string token, string Versao, System.DateTime Data, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] valor) {
            this.Invoke("LogAtualizacao", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        token,
                        Versao,
                        Data,
                        valor});
        }
        
        public void LogAtualizacaoAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string token, string Versao, System.DateTime Data, byte[] valor) {
            this.LogAtualizacaoAsync(Cliente, Sistema, Chave, IdentServidor, token, Versao, Data, valor, null);
        }
        
        public void LogAtualizacaoAsync(int Cliente, int Sistema, string Chave, string IdentServidor, string token, string Versao, System.DateTime Data, byte[] valor, object userState) {
            if ((this.LogAtualizacaoOperationCompleted == null)) {
                this.LogAtualizacaoOperationCompleted = new System.Threading.SendOrPostCallback(this.OnLogAtualizacaoOperationCompleted);
            }
            this.InvokeAsync("LogAtualizacao", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        token,
                        Versao,
                        Data,
                        valor}, this.LogAtualizacaoOperationCompleted, userState);
        }
        
        private void OnLogAtualizacaoOperationCompleted(object arg) {
            if ((this.LogAtualizacaoCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.LogAtualizacaoCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/AtualizaInfo_Databases", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void AtualizaInfo_Databases(int Cliente, int Sistema, string Chave, string IdentServidor, System.Data.DataTable Lista, string token) {
            this.Invoke("AtualizaInfo_Databases", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        Lista,
                        token});
        }
        
        public void AtualizaInfo_DatabasesAsync(int Cliente, int Sistema, string Chave, string IdentServidor, System.Data.DataTable Lista, string token) {
            this.AtualizaInfo_DatabasesAsync(Cliente, Sistema, Chave, IdentServidor, Lista, token, null);
        }
        
        public void AtualizaInfo_DatabasesAsync(int Cliente, int Sistema, string Chave, string IdentServidor, System.Data.DataTable Lista, string token, object userState) {
            if ((this.AtualizaInfo_DatabasesOperationCompleted == null)) {
                this.AtualizaInfo_DatabasesOperationCompleted = new System.Threading.SendOrPostCallback(this.OnAtualizaInfo_DatabasesOperationCompleted);
            }
            this.InvokeAsync("AtualizaInfo_Databases", new object[] {
                        Cliente,
                        Sistema,
                        Chave,
                        IdentServidor,
                        Lista,
                        token}, this.AtualizaInfo_DatabasesOperationCompleted, userState);
        }
        
        private void OnAtualizaInfo_DatabasesOperationCompleted(object arg) {
            if ((this.AtualizaInfo_DatabasesCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.AtualizaInfo_DatabasesCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
        
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://updates.example/webservices/RecuperarThrottling", RequestNamespace="http://updates.example/webservices/", ResponseNamespace="http://updates.example/webservices/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string RecuperarThrottling(int Ambiente, int Sistema, string token) {
            object[] results = this.Invoke("RecuperarThrottling", new object[] {
                        Ambiente,
                        Sistema,
                        token});
            return ((string)(results[0]));
        }
        
        public void RecuperarThrottlingAsync(int Ambiente, int Sistema, string token) {
            this.RecuperarThrottlingAsync(Ambiente, Sistema, token, null);
        }
        
        public void RecuperarThrottlingAsync(int Ambiente, int Sistema, string token, object userState) {
            if ((this.RecuperarThrottlingOperationCompleted == null)) {
                this.RecuperarThrottlingOperationCompleted = new System.Threading.SendOrPostCallback(this.OnRecuperarThrottlingOperationCompleted);
            }
            this.InvokeAsync("RecuperarThrottling", new object[] {
                        Ambiente,
                        Sistema,
                        token}, this.RecuperarThrottlingOperationCompleted, userState);
        }
        
        private void OnRecuperarThrottlingOperationCompleted(object arg) {
            if ((this.RecuperarThrottlingCompleted != null)) {
                System.Web.Services.Protocols.InvokeCompletedEventArgs invokeArgs = ((System.Web.Services.Protocols.InvokeCompletedEventArgs)(arg));
                this.RecuperarThrottlingCompleted(this, new RecuperarThrottlingCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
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
