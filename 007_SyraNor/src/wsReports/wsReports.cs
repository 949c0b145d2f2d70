// Client proxy of the product's wsReports.asmx (report templates and their variables), in the
// style wsdl.exe generates; only the operations that SyraNor.Reports calls.
namespace SyraNor.wsReports {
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
    [System.Web.Services.WebServiceBindingAttribute(Name="wsReportsSoap", Namespace="http://tempuri.org/")]
    public partial class wsReports : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AutenticaWs autenticaWsValueField;
        
        /// <remarks/>
        public wsReports() {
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
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Reports_Sel", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Reports_Sel([System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> sistema, string classe, string chave, bool SoDescricao, string titulo, string titulo_like, string identifCliente) {
            object[] results = this.Invoke("Reports_Sel", new object[] {
                        id,
                        sistema,
                        classe,
                        chave,
                        SoDescricao,
                        titulo,
                        titulo_like,
                        identifCliente});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Reports_Variaveis_Sel", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataTable Reports_Variaveis_Sel(int idReport, string identifCliente) {
            object[] results = this.Invoke("Reports_Variaveis_Sel", new object[] {
                        idReport,
                        identifCliente});
            return ((System.Data.DataTable)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Reports_Variaveis_Operacao", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Reports_Variaveis_Operacao(char tp, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> idReport, string nome, string valorPadrao, string descricao, string tipo, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> obrigatorio, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] report, string tituloReport, string versaoReport, string identifCliente) {
            object[] results = this.Invoke("Reports_Variaveis_Operacao", new object[] {
                        tp,
                        id,
                        idReport,
                        nome,
                        valorPadrao,
                        descricao,
                        tipo,
                        obrigatorio,
                        report,
                        tituloReport,
                        versaoReport,
                        identifCliente});
            return ((int)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/CopiarVariaveis", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void CopiarVariaveis(int idModeloBase, int idNovoModelo, string identifCliente) {
            this.Invoke("CopiarVariaveis", new object[] {
                        idModeloBase,
                        idNovoModelo,
                        identifCliente});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/RetornaDataSetModelo", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public System.Data.DataSet RetornaDataSetModelo(string classe, string identifCliente) {
            object[] results = this.Invoke("RetornaDataSetModelo", new object[] {
                        classe,
                        identifCliente});
            return ((System.Data.DataSet)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AutenticaWsValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://tempuri.org/Reports_Operacao", RequestNamespace="http://tempuri.org/", ResponseNamespace="http://tempuri.org/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public int Reports_Operacao(char tp, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> id, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> sistema, string classe, string titulo, string chave, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] Valor, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<bool> padrao, [System.Xml.Serialization.XmlElementAttribute(IsNullable=true)] System.Nullable<int> versao, string identifCliente) {
            object[] results = this.Invoke("Reports_Operacao", new object[] {
                        tp,
                        id,
                        sistema,
                        classe,
                        titulo,
                        chave,
                        Valor,
                        padrao,
                        versao,
                        identifCliente});
            return ((int)(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.9037.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://tempuri.org/", IsNullable=false)]
    public partial class AutenticaWs : System.Web.Services.Protocols.SoapHeader {
        
        private string usuarioField;
        
        private string senhaField;
        
        private string controleField;
        
        private string applicationNameField;
        
        /// <remarks/>
        public string Usuario {
            get {
                return this.usuarioField;
            }
            set {
                this.usuarioField = value;
            }
        }
        
        /// <remarks/>
        public string Senha {
            get {
                return this.senhaField;
            }
            set {
                this.senhaField = value;
            }
        }
        
        /// <remarks/>
        public string Controle {
            get {
                return this.controleField;
            }
            set {
                this.controleField = value;
            }
        }
        
        /// <remarks/>
        public string ApplicationName {
            get {
                return this.applicationNameField;
            }
            set {
                this.applicationNameField = value;
            }
        }
    }
}
