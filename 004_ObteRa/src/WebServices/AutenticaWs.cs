using System.Web.Services.Protocols;
using System.Xml.Serialization;

/// <summary>
/// Cabeçalho SOAP que os clientes (SyraNor.wsTalsaRia / wsReports) enviam em cada chamada:
/// usuário, senha e controle cifrados e o nome da aplicação.
/// </summary>
[XmlType(Namespace = "http://tempuri.org/")]
[XmlRoot(Namespace = "http://tempuri.org/", IsNullable = false)]
public class AutenticaWs : SoapHeader
{
    public string Usuario;
    public string Senha;
    public string Controle;
    public string ApplicationName;
}
