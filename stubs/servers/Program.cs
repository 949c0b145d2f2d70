// Stand-in entry point: starts one stand-in of 003 SyvaVia's remote services or of the banks' boleto
// registration on 127.0.0.1 at a free port, prints its address (cep: each service's setting and address)
// and serves until Enter (or end of input).
// Usage: mono servers.exe licenca|atualizacao|saas|monitoramento|backend|middleware|cep|regimento|documentos|smtp|google [bucket...]|bradesco|santander
using System;
using System.Linq;

internal static class Program
{
    private static int Main(string[] args)
    {
        IDisposable servidor;
        string endereco;
        switch (args.Length > 0 ? args[0] : string.Empty)
        {
            case "licenca": { var s = new servers.LicencaServidor(); servidor = s; endereco = s.Url + "WsLicenca.asmx"; break; }
            case "atualizacao": { var s = new servers.AtualizacaoServidor(); servidor = s; endereco = s.Url + "WsAtualizacao.asmx"; break; }
            case "saas": { var s = new servers.SaasServidor(); servidor = s; endereco = s.Url; break; }
            case "monitoramento": { var s = new servers.MonitoramentoServidor(); servidor = s; endereco = s.Url; break; }
            case "backend": { var s = new servers.BackendServidor(); servidor = s; endereco = s.Url; break; }
            case "middleware": { var s = new servers.MiddlewareServidor(); servidor = s; endereco = s.Url; break; }
            case "cep": { var s = new servers.CepServidor(); servidor = s; endereco = string.Join(Environment.NewLine, s.Definicoes.Select(d => d.Key + " " + d.Value)); break; }
            case "regimento": { var s = new servers.RegimentoServidor(); servidor = s; endereco = s.Url + "v1/"; break; }
            case "documentos": { var s = new servers.DocumentosServidor(); servidor = s; endereco = s.Url + "WsControleDocumentos.asmx"; break; }
            case "google": { var s = new servers.GoogleStorageServidor(args.Skip(1).ToArray()); servidor = s; endereco = s.Url + "storage/v1/"; break; }
            case "smtp": { var s = new servers.SmtpServidor(); servidor = s; endereco = "127.0.0.1:" + s.Porta; break; }
            case "bradesco": { var s = new BradescoCobrancaServer(servers.ServidorHttp.PortaLivre()).Start(); servidor = s; endereco = s.Url; break; }
            case "santander": { var s = new SantanderCobrancaServer(servers.ServidorHttp.PortaLivre()).Start(); servidor = s; endereco = s.UrlTicket + Environment.NewLine + s.UrlRegistro; break; }
            default:
                Console.Error.WriteLine("usage: servers.exe licenca|atualizacao|saas|monitoramento|backend|middleware|cep|regimento|documentos|smtp|google [bucket...]|bradesco|santander");
                return 2;
        }
        using (servidor)
        {
            Console.WriteLine(endereco);
            Console.Out.Flush();
            Console.In.ReadLine();
        }
        return 0;
    }
}
