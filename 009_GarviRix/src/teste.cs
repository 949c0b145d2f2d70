/*
 * Builds a period query for NF-e received by a company, signs it with a digital certificate and
 * sends it to the São Paulo LoteNFe service. Both the request and the response XML are saved in a
 * teste_nfe folder under the temp path. The request object is serialized with XmlSerializer into
 * an XmlDocument, then Assinar signs it after SelecionarCertificadoDigital has chosen a
 * certificate. The same certificate is attached to the web client for the call.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Security.Cryptography.X509Certificates;

public class teste
{
	protected internal GarviRix.wsSaoPaulo.LoteNFe oWsSaoPaulo;
	protected internal X509Certificate2 _Certificado;

	public void TestarRetorno()
	{
		SaoPaulo_ConsultaRecebidas.PedidoConsultaNFePeriodo objPedido = new SaoPaulo_ConsultaRecebidas.PedidoConsultaNFePeriodo();

		SaoPaulo_ConsultaRecebidas.PedidoConsultaNFePeriodoCabecalho Cabecalho = new SaoPaulo_ConsultaRecebidas.PedidoConsultaNFePeriodoCabecalho();

		objPedido.Cabecalho = Cabecalho;

		SaoPaulo_ConsultaRecebidas.tpCPFCNPJ emitente = new SaoPaulo_ConsultaRecebidas.tpCPFCNPJ();

		Cabecalho.CPFCNPJ = emitente;

		emitente.ItemElementName = SaoPaulo_ConsultaRecebidas.ItemChoiceType.CNPJ;

		emitente.Item = "11222333000181"; //Colocar aqui o CNPJ da Empresa

        SaoPaulo_ConsultaRecebidas.tpCPFCNPJ remetente = new SaoPaulo_ConsultaRecebidas.tpCPFCNPJ();

		Cabecalho.CPFCNPJRemetente = remetente;

		remetente.ItemElementName = SaoPaulo_ConsultaRecebidas.ItemChoiceType.CNPJ;

		remetente.Item = "11222333000181"; //Colocar aqui o CNPJ da Empresa

        Cabecalho.Inscricao = 91566177; //Colocar aqui Inscrição Municipal da Empresa
        // XmlSerializer writes the optional Inscricao element only when this flag is true.
        Cabecalho.InscricaoSpecified = true;
        Cabecalho.dtInicio = Convert.ToDateTime("01/02/2020");
        Cabecalho.dtFim = Convert.ToDateTime("10/02/2020");

        Cabecalho.Versao = 1;

		XmlSerializer serializer = new XmlSerializer(typeof(SaoPaulo_ConsultaRecebidas.PedidoConsultaNFePeriodo));

		System.IO.MemoryStream stream = new System.IO.MemoryStream();

		System.IO.TextWriter TW = new System.IO.StreamWriter(stream);

		serializer.Serialize(TW, objPedido);

		// Rewinds the stream so the document is loaded from the start of the serialized output.
		stream.Position = 0;

		XmlDocument XmlConsultaRecebidas = new XmlDocument();

		XmlConsultaRecebidas.Load(stream);

		TW.Close();

		//Assinar XML de envio
		this.Assinar(XmlConsultaRecebidas, "", false, true); //Colocando "false" não adiciona no XML assinado a tag da Referência Uri.

        string cabec = XmlConsultaRecebidas.InnerXml;

		oWsSaoPaulo = new GarviRix.wsSaoPaulo.LoteNFe();
		// Relies on the Assinar call above having set _Certificado.
		oWsSaoPaulo.ClientCertificates.Add(this._Certificado);
        // A value of -1 disables the client timeout, so the call waits as long as the service
        // takes.
        oWsSaoPaulo.Timeout = -1;
		oWsSaoPaulo.CookieContainer = new System.Net.CookieContainer();
		// A new GUID used as both user agent and connection group puts this call in its own
		// connection group instead of reusing pooled connections.
		oWsSaoPaulo.UserAgent = Guid.NewGuid().ToString();
		oWsSaoPaulo.ConnectionGroupName = oWsSaoPaulo.UserAgent;

        string caminho = System.IO.Path.GetTempPath();
        caminho = caminho + "teste_nfe";

		if (!System.IO.Directory.Exists(caminho))
		{
			System.IO.Directory.CreateDirectory(caminho);
		}

		XmlDocument docEnvio = new XmlDocument();
		docEnvio.LoadXml(cabec);
		docEnvio.Save(caminho + "\\testeSaoPaulo_Consulta.xml");

		// The response is parsed as XML, so a reply that is not XML throws at LoadXml.
		string retorno = oWsSaoPaulo.ConsultaNFeRecebidas(1, cabec);

		XmlDocument docRetorno = new XmlDocument();
		docRetorno.LoadXml(retorno);
		docRetorno.Save(caminho + "\\testeSaoPaulo_Consulta_RETORNO.xml");
	}

	/// <summary>
	/// With Xml_Inteiro true, the whole document is signed and Tag_Assinar and bRef are ignored;
	/// otherwise only Tag_Assinar is signed, with or without a reference depending on bRef.
	/// </summary>
	protected XmlDocument Assinar(System.Xml.XmlDocument Doc, string Tag_Assinar, bool bRef, bool Xml_Inteiro)
	{
		NFSe.AssinarXML Ax = null;

		try
		{

			this.SelecionarCertificadoDigital();

			Ax = new NFSe.AssinarXML();

			if (Xml_Inteiro)
			{
				Doc = Ax.AssinarXml_Inteiro(Doc, _Certificado);//ASSINAR "SOMENTE" O XML INTEIRO, SEM REFERÊNCIA URI
			}
			else
			{
				Doc = Ax.Assinar(Doc, Tag_Assinar, _Certificado, bRef);
			}



			return Doc;

		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message);
		}
		finally
		{
			Ax = null;
		}
	}

	/// <summary>
	/// Chooses a certificate only when none is set yet, so later calls reuse the first choice.
	/// </summary>
	protected void SelecionarCertificadoDigital()
	{
		PriveLin.CertificadoDigital CertDig = null;
		try
		{
			if (_Certificado == null)
			{
				CertDig = new PriveLin.CertificadoDigital(true);
				_Certificado = CertDig.Selecionar();
			}
		}
		catch (Exception Er)
		{
			throw new Exception(Er.Message);
		}
		finally
		{
			CertDig = null;
		}
	}
}
