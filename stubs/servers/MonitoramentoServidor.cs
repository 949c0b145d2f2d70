// Stand-in for the SaaS applications' monitoring service wsMonitoramentoSAAS.asmx (SOAP, namespace
// http://monitoring.example/webservices/, header AutenticaWs/Token), for tests and runs on 127.0.0.1;
// the environment table (cinAmbiente.urlAcesso) points 003's MonitoramentoSaas here, one alias per
// system ({Url}{alias}/wsMonitoramentoSAAS.asmx). It keeps the users connected per licence and answers
// from them: RecuperarUsuariosConectados lists them (JSON by licence, as GoLicencaColecao keeps them),
// DesconectarUsuario marks one as disconnected (false when the user is not connected).
// The token must be the hourly token of the system whose alias was called; otherwise a SOAP fault.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace servers
{
    public partial class MonitoramentoServidor : ServidorHttp
    {
        public const string Ns = "http://monitoring.example/webservices/";

        /// <summary>System code of each application alias (first path segment).</summary>
        public readonly Dictionary<string, int> Aliases = new Dictionary<string, int>();
        /// <summary>Connected users by licence: user → login time.</summary>
        public readonly Dictionary<int, Dictionary<string, DateTime>> Conectados = new Dictionary<int, Dictionary<string, DateTime>>();

        protected override Resposta Tratar(Requisicao r)
        {
            string alias = r.Caminho.Trim('/').Split('/')[0];
            int sistema;
            if (!Aliases.TryGetValue(alias, out sistema))
                return Resposta.Texto(404, "text/plain", "aplicação não encontrada: " + alias);
            Match token = Regex.Match(r.Corpo, "<Token>([^<]*)</Token>");
            if (!token.Success || token.Groups[1].Value != TokenHora(sistema))
                return FalhaSoap("Token inválido");

            lock (Conectados)
            {
                switch (r.Operacao)
                {
                    case "RecuperarUsuariosConectados":
                        {
                            string licenca;
                            r.Parametros.TryGetValue("licencaADM", out licenca);
                            var lista = new Dictionary<string, object>();
                            foreach (var l in Conectados)
                            {
                                if (!string.IsNullOrEmpty(licenca) && l.Key.ToString() != licenca)
                                    continue;
                                var usuarios = new Dictionary<string, object>();
                                foreach (var u in l.Value)
                                    usuarios[u.Key] = new { Login = u.Value.ToString("s"), Operacao = u.Value.ToString("s"), Ws = 0, Desconectar = false };
                                lista[l.Key.ToString()] = new { Usuarios = usuarios };
                            }
                            return RespostaSoap(Ns, r.Operacao, new JavaScriptSerializer().Serialize(lista));
                        }
                    case "DesconectarUsuario":
                        {
                            Dictionary<string, DateTime> usuarios;
                            bool desconectado = Conectados.TryGetValue(int.Parse(r.Parametros["licencaADM"]), out usuarios) && usuarios.Remove(r.Parametros["usuario"]);
                            return RespostaSoap(Ns, r.Operacao, desconectado);
                        }
                    default:
                        return FalhaSoap("Operação não disponível: " + r.Operacao);
                }
            }
        }

        /// <summary>Hourly server-to-server token of a system (the product's BaseUtility.GerarTokenHora scheme).</summary>
        public static string TokenHora(int sistema)
        {
            using (SHA256 sha = SHA256.Create())
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(sistema + "|" + DateTime.UtcNow.ToString("yyyyMMddHH", CultureInfo.InvariantCulture))));
        }
    }
}
