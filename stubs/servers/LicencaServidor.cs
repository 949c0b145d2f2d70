// Stand-in for the licence web service WsLicenca (SOAP, namespace http://licensing.example/webservices/),
// for tests and runs on 127.0.0.1; the AppSettings key that 003's Licenca reads for the WsLicenca URL points its proxy here.
// It ALWAYS refuses: Get_Acesso hands back a session token made from what was sent, but every licence
// asked for (Get_Ativacao, Le_Licenca) comes back with status 1 "licence not found" for the client and
// system that were sent, client access is denied, and any other operation is a SOAP fault.
// It never activates anything and never hands out a key.
using System;
using System.Security.Cryptography;
using System.Text;

namespace servers
{
    public partial class LicencaServidor : ServidorHttp
    {
        public const string Ns = "http://licensing.example/webservices/";

        public const string StatusLicencaNaoEncontrada = "1";

        protected override Resposta Tratar(Requisicao r)
        {
            switch (r.Operacao)
            {
                case "Get_Acesso":
                    return RespostaSoap(Ns, r.Operacao, Token(r.Parametros["usuario"], r.Parametros["senha"]));
                case "Get_Ativacao":
                case "Le_Licenca":
                    string[] resultado = new string[32];
                    for (int i = 0; i < resultado.Length; i++)
                        resultado[i] = string.Empty;
                    resultado[0] = StatusLicencaNaoEncontrada;
                    resultado[1] = "Licença não encontrada: cliente " + r.Parametros["Cliente"] + ", sistema " + r.Parametros["Sistema"];
                    return RespostaSoap(Ns, r.Operacao, resultado);
                case "VerificaAcessoCliente":
                case "ExecutarAcessoCliente":
                    return RespostaSoap(Ns, r.Operacao, "Acesso negado: cliente " + (r.Parametros.ContainsKey("cliente") ? r.Parametros["cliente"] : r.Parametros["cod_cliente"]) + " sem licença");
                default:
                    return FalhaSoap("Licença não encontrada (" + r.Operacao + ")");
            }
        }

        /// <summary>Session token of a user/password pair (opaque to the client).</summary>
        public static string Token(string usuario, string senha)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(usuario + "|" + senha)));
        }
    }
}
