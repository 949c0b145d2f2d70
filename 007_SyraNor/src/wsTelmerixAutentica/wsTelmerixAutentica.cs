// Client proxy of the product's wsTelmerixAutentica.asmx (user rights), in the style wsdl.exe
// generates; only the operations that 006/007/011 call.
namespace SyraNor.wsTelmerixAutentica {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="wsTelmerixAutenticaSoap", Namespace="http://tempuri.org/")]
    public partial class wsTelmerixAutentica : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        /// <remarks/>
        public wsTelmerixAutentica() {
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/ExecutaFuncao", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool ExecutaFuncao(string applicationName, string usuario, string url, int funcao, int sistema, string identifCliente) {
            object[] results = this.Invoke("ExecutaFuncao", new object[] {
                        applicationName,
                        usuario,
                        url,
                        funcao,
                        sistema,
                        identifCliente});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Retorna_Sistemas_Usr", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public string[] Retorna_Sistemas_Usr(string applicationName, string usuario, string identifCliente) {
            object[] results = this.Invoke("Retorna_Sistemas_Usr", new object[] {
                        applicationName,
                        usuario,
                        identifCliente});
            return ((string[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/UsuarioAdministrador", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool UsuarioAdministrador(string applicationName, int funcao, string usuario, string identifCliente) {
            object[] results = this.Invoke("UsuarioAdministrador", new object[] {
                        applicationName,
                        funcao,
                        usuario,
                        identifCliente});
            return ((bool)(results[0]));
        }
    }
}
