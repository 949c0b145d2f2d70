using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web.Services;
using SyvaVia;

/// <summary>
/// Serviço de autenticação da aplicação web: direitos do usuário por sistema e por função
/// (usado pelo TalsaRia no login e nas telas).
/// </summary>
[WebService(Namespace = "http://tempuri.org/")]
[WebServiceBinding(Name = "wsTelmerixAutenticaSoap", ConformsTo = WsiProfiles.BasicProfile1_1)]
[ToolboxItem(false)]
public class wsTelmerixAutentica : System.Web.Services.WebService
{
    #region Usuário

    [WebMethod]
    public bool ExecutaFuncao(string applicationName, string usuario, string url, int funcao, int sistema, string identifCliente)
    {
        return new ItensMenu().ExecutaFuncao(usuario, url, funcao, sistema);
    }

    /// <summary>Códigos dos sistemas em que o usuário tem o papel de cadastro.</summary>
    [WebMethod]
    public string[] Retorna_Sistemas_Usr(string applicationName, string usuario, string identifCliente)
    {
        Usuario oUsuario = new Usuario();
        List<string> sistemas = new List<string>();
        foreach (int sistema in System.Enum.GetValues(typeof(SistemaEnum)).Cast<int>().Distinct())
        {
            if (oUsuario.Verifica_Usuario_Sistema(usuario, sistema))
                sistemas.Add(sistema.ToString());
        }
        return sistemas.ToArray();
    }

    [WebMethod]
    public bool UsuarioAdministrador(string applicationName, int funcao, string usuario, string identifCliente)
    {
        return BaseUtility.GetUsuarioAdministrador(usuario, funcao);
    }

    #endregion
}
