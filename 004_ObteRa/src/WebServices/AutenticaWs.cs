using System;
using System.Linq;
using System.Security.Cryptography;
using System.Web.Security;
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

/// <summary>
/// Confere o cabeçalho AutenticaWs de cada operação que o declara (wsTalsaRia, wsReports; ligada no web.config):
/// o usuário e a senha (cifrada com o CryptorEngine) no provedor de membros da aplicação, como GoPageBase.Login.
/// A chamada sem cabeçalho ou cujo usuário e senha não conferem é recusada com uma falha SOAP.
/// </summary>
public class AutenticaWsExtensao : SoapExtension
{
    public override object GetInitializer(Type serviceType) { return null; }
    public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute) { return null; }
    public override void Initialize(object initializer) { }

    public override void ProcessMessage(SoapMessage message)
    {
        if (message.Stage != SoapMessageStage.AfterDeserialize || !(message is SoapServerMessage)
            || message.MethodInfo.GetCustomAttributes(typeof(SoapHeaderAttribute)).Length == 0)
            return;
        AutenticaWs cabecalho = message.Headers.OfType<AutenticaWs>().FirstOrDefault();
        if (cabecalho == null || string.IsNullOrEmpty(cabecalho.Usuario) || !SenhaConfere(cabecalho))
            throw new SoapException("Usuário ou senha inválido", SoapException.ClientFaultCode);
    }

    private static bool SenhaConfere(AutenticaWs cabecalho)
    {
        try
        {
            return Membership.ValidateUser(cabecalho.Usuario, SolvaDex.CryptorEngine.Decrypt(cabecalho.Senha ?? string.Empty, true));
        }
        catch (FormatException) { return false; }
        catch (CryptographicException) { return false; }
    }
}
