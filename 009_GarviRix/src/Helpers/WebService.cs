using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;

/// <summary>
/// Chamada SOAP 1.1 montada à mão, para os serviços de prefeitura que não têm proxy gerado: o XML
/// vai dentro do elemento da operação e a resposta volta como texto.
/// </summary>
public class WebService
{
    private string _Url;
    private string _Metodo;
    private string _SoapAction;
    private X509Certificate2 _Certificado;

    public WebService(string Url, string Metodo, string SoapAction, X509Certificate2 Certificado)
    {
        _Url = Url;
        _Metodo = Metodo;
        _SoapAction = SoapAction;
        _Certificado = Certificado;
    }

    public string Call(string Url, string sXml, X509Certificate2 Certificado)
    {
        // O namespace da operação é o da SOAPAction sem a interface e o método
        // ("http://tempuri.org/IEnvioLoteRPS/EnviarLoteRPS" dá "http://tempuri.org/").
        string sNamespace = _SoapAction.Substring(0, _SoapAction.IndexOf('/', _SoapAction.IndexOf("//") + 2) + 1);

        StringBuilder sbEnvelope = new StringBuilder();
        sbEnvelope.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
        sbEnvelope.Append("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>");
        sbEnvelope.AppendFormat("<{0} xmlns=\"{1}\"><loteXML>{2}</loteXML></{0}>", _Metodo, sNamespace, System.Security.SecurityElement.Escape(sXml));
        sbEnvelope.Append("</soap:Body></soap:Envelope>");

        HttpWebRequest oRequest = (HttpWebRequest)System.Net.WebRequest.Create(Url ?? _Url);
        oRequest.Method = "POST";
        oRequest.ContentType = "text/xml; charset=utf-8";
        oRequest.Headers.Add("SOAPAction", "\"" + _SoapAction + "\"");
        if ((Certificado ?? _Certificado) != null)
            oRequest.ClientCertificates.Add(Certificado ?? _Certificado);

        byte[] bEnvio = Encoding.UTF8.GetBytes(sbEnvelope.ToString());
        oRequest.ContentLength = bEnvio.Length;
        using (Stream oStream = oRequest.GetRequestStream())
            oStream.Write(bEnvio, 0, bEnvio.Length);

        string sResposta;
        using (WebResponse oResponse = oRequest.GetResponse())
        using (StreamReader oReader = new StreamReader(oResponse.GetResponseStream()))
            sResposta = oReader.ReadToEnd();

        // Devolve o conteúdo do Body (a resposta da operação).
        XmlDocument oXml = new XmlDocument();
        oXml.LoadXml(sResposta);
        XmlNodeList oBody = oXml.GetElementsByTagName("Body", "http://schemas.xmlsoap.org/soap/envelope/");
        return oBody.Count > 0 ? oBody[0].InnerXml : sResposta;
    }
}
