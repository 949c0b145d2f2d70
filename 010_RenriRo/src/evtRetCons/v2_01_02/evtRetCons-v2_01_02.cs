namespace evtRetCons.v2_01_02 {
  using System.Xml.Serialization;
  
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetCons {
    
    private ReinfEvtRetConsIdeEvento ideEventoField;
    
    private ReinfEvtRetConsIdeContri ideContriField;
    
    private ReinfEvtRetConsIdeRecRetorno ideRecRetornoField;
    
    private ReinfEvtRetConsInfoRecEv infoRecEvField;
    
    private ReinfEvtRetConsInfoCR_CNR infoCR_CNRField;
    
    private ReinfEvtRetConsInfoTotalCR infoTotalCRField;
    
    private string idField;
    
    public ReinfEvtRetConsIdeEvento ideEvento {
      get {
        return this.ideEventoField;
      }
      set {
        this.ideEventoField = value;
      }
    }
    
    public ReinfEvtRetConsIdeContri ideContri {
      get {
        return this.ideContriField;
      }
      set {
        this.ideContriField = value;
      }
    }
    
    public ReinfEvtRetConsIdeRecRetorno ideRecRetorno {
      get {
        return this.ideRecRetornoField;
      }
      set {
        this.ideRecRetornoField = value;
      }
    }
    
    public ReinfEvtRetConsInfoRecEv infoRecEv {
      get {
        return this.infoRecEvField;
      }
      set {
        this.infoRecEvField = value;
      }
    }
    
    public ReinfEvtRetConsInfoCR_CNR infoCR_CNR {
      get {
        return this.infoCR_CNRField;
      }
      set {
        this.infoCR_CNRField = value;
      }
    }
    
    public ReinfEvtRetConsInfoTotalCR infoTotalCR {
      get {
        return this.infoTotalCRField;
      }
      set {
        this.infoTotalCRField = value;
      }
    }
    
    [System.Xml.Serialization.XmlAttributeAttribute(DataType="ID")]
    public string id {
      get {
        return this.idField;
      }
      set {
        this.idField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsIdeRecRetornoIdeStatus {
    
    private byte cdRetornoField;
    
    private string descRetornoField;
    
    private ReinfEvtRetConsIdeRecRetornoIdeStatusRegOcorrs[] regOcorrsField;
    
    public byte cdRetorno {
      get {
        return this.cdRetornoField;
      }
      set {
        this.cdRetornoField = value;
      }
    }
    
    public string descRetorno {
      get {
        return this.descRetornoField;
      }
      set {
        this.descRetornoField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("regOcorrs")]
    public ReinfEvtRetConsIdeRecRetornoIdeStatusRegOcorrs[] regOcorrs {
      get {
        return this.regOcorrsField;
      }
      set {
        this.regOcorrsField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsIdeRecRetornoIdeStatusRegOcorrs {
    
    private byte tpOcorrField;
    
    private string localErroAvisoField;
    
    private string codRespField;
    
    private string dscRespField;
    
    public byte tpOcorr {
      get {
        return this.tpOcorrField;
      }
      set {
        this.tpOcorrField = value;
      }
    }
    
    public string localErroAviso {
      get {
        return this.localErroAvisoField;
      }
      set {
        this.localErroAvisoField = value;
      }
    }
    
    public string codResp {
      get {
        return this.codRespField;
      }
      set {
        this.codRespField = value;
      }
    }
    
    public string dscResp {
      get {
        return this.dscRespField;
      }
      set {
        this.dscRespField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoRecEv {
    
    private string nrRecArqBaseField;
    
    private string nrProtLoteField;
    
    private System.DateTime dhRecepcaoField;
    
    private System.DateTime dhProcessField;
    
    private string tpEvField;
    
    private string idEvField;
    
    private string hashField;
    
    private byte fechRetField;
    
    public string nrRecArqBase {
      get {
        return this.nrRecArqBaseField;
      }
      set {
        this.nrRecArqBaseField = value;
      }
    }
    
    public string nrProtLote {
      get {
        return this.nrProtLoteField;
      }
      set {
        this.nrProtLoteField = value;
      }
    }
    
    public System.DateTime dhRecepcao {
      get {
        return this.dhRecepcaoField;
      }
      set {
        this.dhRecepcaoField = value;
      }
    }
    
    public System.DateTime dhProcess {
      get {
        return this.dhProcessField;
      }
      set {
        this.dhProcessField = value;
      }
    }
    
    public string tpEv {
      get {
        return this.tpEvField;
      }
      set {
        this.tpEvField = value;
      }
    }
    
    public string idEv {
      get {
        return this.idEvField;
      }
      set {
        this.idEvField = value;
      }
    }
    
    public string hash {
      get {
        return this.hashField;
      }
      set {
        this.hashField = value;
      }
    }
    
    public byte fechRet {
      get {
        return this.fechRetField;
      }
      set {
        this.fechRetField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoCR_CNR {
    
    private byte indExistInfoField;
    
    private string identEscritDCTFField;
    
    private ReinfEvtRetConsInfoCR_CNRTotApurMen[] totApurMenField;
    
    private ReinfEvtRetConsInfoCR_CNRTotApurQui[] totApurQuiField;
    
    private ReinfEvtRetConsInfoCR_CNRTotApurDec[] totApurDecField;
    
    private ReinfEvtRetConsInfoCR_CNRTotApurSem[] totApurSemField;
    
    private ReinfEvtRetConsInfoCR_CNRTotApurDia[] totApurDiaField;
    
    public byte indExistInfo {
      get {
        return this.indExistInfoField;
      }
      set {
        this.indExistInfoField = value;
      }
    }
    
    public string identEscritDCTF {
      get {
        return this.identEscritDCTFField;
      }
      set {
        this.identEscritDCTFField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurMen")]
    public ReinfEvtRetConsInfoCR_CNRTotApurMen[] totApurMen {
      get {
        return this.totApurMenField;
      }
      set {
        this.totApurMenField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurQui")]
    public ReinfEvtRetConsInfoCR_CNRTotApurQui[] totApurQui {
      get {
        return this.totApurQuiField;
      }
      set {
        this.totApurQuiField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurDec")]
    public ReinfEvtRetConsInfoCR_CNRTotApurDec[] totApurDec {
      get {
        return this.totApurDecField;
      }
      set {
        this.totApurDecField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurSem")]
    public ReinfEvtRetConsInfoCR_CNRTotApurSem[] totApurSem {
      get {
        return this.totApurSemField;
      }
      set {
        this.totApurSemField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurDia")]
    public ReinfEvtRetConsInfoCR_CNRTotApurDia[] totApurDia {
      get {
        return this.totApurDiaField;
      }
      set {
        this.totApurDiaField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoCR_CNRTotApurMen {
    
    private string cRMenField;
    
    private string vlrCRMenInfField;
    
    private string vlrCRMenCalcField;
    
    private string vlrCRMenDCTFField;
    
    private string vlrCRMenSuspInfField;
    
    private string vlrCRMenSuspCalcField;
    
    private string vlrCRMenSuspDCTFField;
    
    private string natRendField;
    
    public string CRMen {
      get {
        return this.cRMenField;
      }
      set {
        this.cRMenField = value;
      }
    }
    
    public string vlrCRMenInf {
      get {
        return this.vlrCRMenInfField;
      }
      set {
        this.vlrCRMenInfField = value;
      }
    }
    
    public string vlrCRMenCalc {
      get {
        return this.vlrCRMenCalcField;
      }
      set {
        this.vlrCRMenCalcField = value;
      }
    }
    
    public string vlrCRMenDCTF {
      get {
        return this.vlrCRMenDCTFField;
      }
      set {
        this.vlrCRMenDCTFField = value;
      }
    }
    
    public string vlrCRMenSuspInf {
      get {
        return this.vlrCRMenSuspInfField;
      }
      set {
        this.vlrCRMenSuspInfField = value;
      }
    }
    
    public string vlrCRMenSuspCalc {
      get {
        return this.vlrCRMenSuspCalcField;
      }
      set {
        this.vlrCRMenSuspCalcField = value;
      }
    }
    
    public string vlrCRMenSuspDCTF {
      get {
        return this.vlrCRMenSuspDCTFField;
      }
      set {
        this.vlrCRMenSuspDCTFField = value;
      }
    }
    
    public string natRend {
      get {
        return this.natRendField;
      }
      set {
        this.natRendField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoCR_CNRTotApurQui {
    
    private byte perApurQuiField;
    
    private string cRQuiField;
    
    private string vlrCRQuiInfField;
    
    private string vlrCRQuiCalcField;
    
    private string vlrCRQuiDCTFField;
    
    private string vlrCRQuiSuspInfField;
    
    private string vlrCRQuisSuspCalcField;
    
    private string vlrCRQuiSuspDCTFField;
    
    private string natRendField;
    
    public byte perApurQui {
      get {
        return this.perApurQuiField;
      }
      set {
        this.perApurQuiField = value;
      }
    }
    
    public string CRQui {
      get {
        return this.cRQuiField;
      }
      set {
        this.cRQuiField = value;
      }
    }
    
    public string vlrCRQuiInf {
      get {
        return this.vlrCRQuiInfField;
      }
      set {
        this.vlrCRQuiInfField = value;
      }
    }
    
    public string vlrCRQuiCalc {
      get {
        return this.vlrCRQuiCalcField;
      }
      set {
        this.vlrCRQuiCalcField = value;
      }
    }
    
    public string vlrCRQuiDCTF {
      get {
        return this.vlrCRQuiDCTFField;
      }
      set {
        this.vlrCRQuiDCTFField = value;
      }
    }
    
    public string vlrCRQuiSuspInf {
      get {
        return this.vlrCRQuiSuspInfField;
      }
      set {
        this.vlrCRQuiSuspInfField = value;
      }
    }
    
    public string vlrCRQuisSuspCalc {
      get {
        return this.vlrCRQuisSuspCalcField;
      }
      set {
        this.vlrCRQuisSuspCalcField = value;
      }
    }
    
    public string vlrCRQuiSuspDCTF {
      get {
        return this.vlrCRQuiSuspDCTFField;
      }
      set {
        this.vlrCRQuiSuspDCTFField = value;
      }
    }
    
    public string natRend {
      get {
        return this.natRendField;
      }
      set {
        this.natRendField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoCR_CNRTotApurDec {
    
    private byte perApurDecField;
    
    private string cRDecField;
    
    private string vlrCRDecInfField;
    
    private string vlrCRDecCalcField;
    
    private string vlrCRDecDCTFField;
    
    private string vlrCRDecSuspInfField;
    
    private string vlrCRDecSuspCalcField;
    
    private string vlrCRDecSuspDCTFField;
    
    private string natRendField;
    
    public byte perApurDec {
      get {
        return this.perApurDecField;
      }
      set {
        this.perApurDecField = value;
      }
    }
    
    public string CRDec {
      get {
        return this.cRDecField;
      }
      set {
        this.cRDecField = value;
      }
    }
    
    public string vlrCRDecInf {
      get {
        return this.vlrCRDecInfField;
      }
      set {
        this.vlrCRDecInfField = value;
      }
    }
    
    public string vlrCRDecCalc {
      get {
        return this.vlrCRDecCalcField;
      }
      set {
        this.vlrCRDecCalcField = value;
      }
    }
    
    public string vlrCRDecDCTF {
      get {
        return this.vlrCRDecDCTFField;
      }
      set {
        this.vlrCRDecDCTFField = value;
      }
    }
    
    public string vlrCRDecSuspInf {
      get {
        return this.vlrCRDecSuspInfField;
      }
      set {
        this.vlrCRDecSuspInfField = value;
      }
    }
    
    public string vlrCRDecSuspCalc {
      get {
        return this.vlrCRDecSuspCalcField;
      }
      set {
        this.vlrCRDecSuspCalcField = value;
      }
    }
    
    public string vlrCRDecSuspDCTF {
      get {
        return this.vlrCRDecSuspDCTFField;
      }
      set {
        this.vlrCRDecSuspDCTFField = value;
      }
    }
    
    public string natRend {
      get {
        return this.natRendField;
      }
      set {
        this.natRendField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoCR_CNRTotApurSem {
    
    private byte perApurSemField;
    
    private string cRSemField;
    
    private string vlrCRSemInfField;
    
    private string vlrCRSemCalcField;
    
    private string vlrCRSemDCTFField;
    
    private string vlrCRSemSuspInfField;
    
    private string vlrCRSemSuspCalcField;
    
    private string vlrCRSemSuspDCTFField;
    
    private string natRendField;
    
    public byte perApurSem {
      get {
        return this.perApurSemField;
      }
      set {
        this.perApurSemField = value;
      }
    }
    
    public string CRSem {
      get {
        return this.cRSemField;
      }
      set {
        this.cRSemField = value;
      }
    }
    
    public string vlrCRSemInf {
      get {
        return this.vlrCRSemInfField;
      }
      set {
        this.vlrCRSemInfField = value;
      }
    }
    
    public string vlrCRSemCalc {
      get {
        return this.vlrCRSemCalcField;
      }
      set {
        this.vlrCRSemCalcField = value;
      }
    }
    
    public string vlrCRSemDCTF {
      get {
        return this.vlrCRSemDCTFField;
      }
      set {
        this.vlrCRSemDCTFField = value;
      }
    }
    
    public string vlrCRSemSuspInf {
      get {
        return this.vlrCRSemSuspInfField;
      }
      set {
        this.vlrCRSemSuspInfField = value;
      }
    }
    
    public string vlrCRSemSuspCalc {
      get {
        return this.vlrCRSemSuspCalcField;
      }
      set {
        this.vlrCRSemSuspCalcField = value;
      }
    }
    
    public string vlrCRSemSuspDCTF {
      get {
        return this.vlrCRSemSuspDCTFField;
      }
      set {
        this.vlrCRSemSuspDCTFField = value;
      }
    }
    
    public string natRend {
      get {
        return this.natRendField;
      }
      set {
        this.natRendField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoCR_CNRTotApurDia {
    
    private sbyte perApurDiaField;
    
    private string cRDiaField;
    
    private string vlrCRDiaInfField;
    
    private string vlrCRDiaCalcField;
    
    private string vlrCRDiaDCTFField;
    
    private string vlrCRDiaSuspInfField;
    
    private string vlrCRDiaSuspCalcField;
    
    private string vlrCRDiaSuspDCTFField;
    
    private string natRendField;
    
    public sbyte perApurDia {
      get {
        return this.perApurDiaField;
      }
      set {
        this.perApurDiaField = value;
      }
    }
    
    public string CRDia {
      get {
        return this.cRDiaField;
      }
      set {
        this.cRDiaField = value;
      }
    }
    
    public string vlrCRDiaInf {
      get {
        return this.vlrCRDiaInfField;
      }
      set {
        this.vlrCRDiaInfField = value;
      }
    }
    
    public string vlrCRDiaCalc {
      get {
        return this.vlrCRDiaCalcField;
      }
      set {
        this.vlrCRDiaCalcField = value;
      }
    }
    
    public string vlrCRDiaDCTF {
      get {
        return this.vlrCRDiaDCTFField;
      }
      set {
        this.vlrCRDiaDCTFField = value;
      }
    }
    
    public string vlrCRDiaSuspInf {
      get {
        return this.vlrCRDiaSuspInfField;
      }
      set {
        this.vlrCRDiaSuspInfField = value;
      }
    }
    
    public string vlrCRDiaSuspCalc {
      get {
        return this.vlrCRDiaSuspCalcField;
      }
      set {
        this.vlrCRDiaSuspCalcField = value;
      }
    }
    
    public string vlrCRDiaSuspDCTF {
      get {
        return this.vlrCRDiaSuspDCTFField;
      }
      set {
        this.vlrCRDiaSuspDCTFField = value;
      }
    }
    
    public string natRend {
      get {
        return this.natRendField;
      }
      set {
        this.natRendField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoTotalCR {
    
    private ReinfEvtRetConsInfoTotalCRTotApurMen[] totApurMenField;
    
    private ReinfEvtRetConsInfoTotalCRTotApurQui[] totApurQuiField;
    
    private ReinfEvtRetConsInfoTotalCRTotApurDec[] totApurDecField;
    
    private ReinfEvtRetConsInfoTotalCRTotApurSem[] totApurSemField;
    
    private ReinfEvtRetConsInfoTotalCRTotApurDia[] totApurDiaField;
    
    [System.Xml.Serialization.XmlElementAttribute("totApurMen")]
    public ReinfEvtRetConsInfoTotalCRTotApurMen[] totApurMen {
      get {
        return this.totApurMenField;
      }
      set {
        this.totApurMenField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurQui")]
    public ReinfEvtRetConsInfoTotalCRTotApurQui[] totApurQui {
      get {
        return this.totApurQuiField;
      }
      set {
        this.totApurQuiField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurDec")]
    public ReinfEvtRetConsInfoTotalCRTotApurDec[] totApurDec {
      get {
        return this.totApurDecField;
      }
      set {
        this.totApurDecField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurSem")]
    public ReinfEvtRetConsInfoTotalCRTotApurSem[] totApurSem {
      get {
        return this.totApurSemField;
      }
      set {
        this.totApurSemField = value;
      }
    }
    
    [System.Xml.Serialization.XmlElementAttribute("totApurDia")]
    public ReinfEvtRetConsInfoTotalCRTotApurDia[] totApurDia {
      get {
        return this.totApurDiaField;
      }
      set {
        this.totApurDiaField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoTotalCRTotApurMen {
    
    private string cRMenField;
    
    private string vlrCRMenDCTFField;
    
    private string vlrCRMenSuspDCTFField;
    
    public string CRMen {
      get {
        return this.cRMenField;
      }
      set {
        this.cRMenField = value;
      }
    }
    
    public string vlrCRMenDCTF {
      get {
        return this.vlrCRMenDCTFField;
      }
      set {
        this.vlrCRMenDCTFField = value;
      }
    }
    
    public string vlrCRMenSuspDCTF {
      get {
        return this.vlrCRMenSuspDCTFField;
      }
      set {
        this.vlrCRMenSuspDCTFField = value;
      }
    }
  }
  
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.reinf.esocial.gov.br/schemas/evtRetCons/v2_01_02")]
  public partial class ReinfEvtRetConsInfoTotalCRTotApurQui {
    
    private byte perApurQuiField;
    
    private string cRQuiField;
    
    private string vlrCRQuiDCTFField;
    
    private string vlrCRQuiSuspDCTFField;
    
    public byte perApurQui {
      get {
        return this.perApurQuiField;
      }
      set {
        this.perApurQuiField = value;
      }
    }
    
    public string CRQui {
      get {
        return this.cRQuiField;
      }
      set {
        this.cRQuiField = value;
      }
    }
    
    public string vlrCRQuiDCTF {
      get {
        return this.vlrCRQuiDCTFField;
      }
      set {
        this.vlrCRQuiDCTFField = value;
      }
    }
    
    public string vlrCRQuiSuspDCTF {
      get {
        return this.vlrCRQuiSuspDCTFField;
      }
      set {
        this.vlrCRQuiSuspDCTFField = value;
      }
    }
  }
}
