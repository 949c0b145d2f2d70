namespace envioLoteEventos.v2_01_02 {
    using System.Xml.Serialization;
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/envioLoteEventos/v2_01_02")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.reinf.esocial.gov.br/schemas/envioLoteEventos/v2_01_02", IsNullable=false)]
    public partial class Reinf {
        
        private ReinfEnvioLoteEventos envioLoteEventosField;
        
        /// <remarks/>
        public ReinfEnvioLoteEventos envioLoteEventos {
            get {
                return this.envioLoteEventosField;
            }
            set {
                this.envioLoteEventosField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/envioLoteEventos/v2_01_02")]
    public partial class ReinfEnvioLoteEventosEventos {
        
        private System.Xml.XmlElement[] eventoField;
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAnyElementAttribute(Namespace="")]
        public System.Xml.XmlElement[] evento {
            get {
                return this.eventoField;
            }
            set {
                this.eventoField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/envioLoteEventos/v2_01_02")]
    public partial class ReinfEnvioLoteEventos {
        
        private TIdeContribuinte ideContribuinteField;
        
        private ReinfEnvioLoteEventosEventos eventosField;
        
        /// <remarks/>
        public TIdeContribuinte ideContribuinte {
            get {
                return this.ideContribuinteField;
            }
            set {
                this.ideContribuinteField = value;
            }
        }
        
        /// <remarks/>
        public ReinfEnvioLoteEventosEventos eventos {
            get {
                return this.eventosField;
            }
            set {
                this.eventosField = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/envioLoteEventos/v2_01_02")]
    public partial class TIdeContribuinte {
        
        private byte tpInscField;
        
        private string nrInscField;
        
        /// <remarks/>
        public byte tpInsc {
            get {
                return this.tpInscField;
            }
            set {
                this.tpInscField = value;
            }
        }
        
        /// <remarks/>
        public string nrInsc {
            get {
                return this.nrInscField;
            }
            set {
                this.nrInscField = value;
            }
        }
    }
}
