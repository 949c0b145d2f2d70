// Stand-in entry point: starts one stand-in of 003 SyvaVia's remote services on 127.0.0.1 at a free
// port, prints its address and serves until Enter (or end of input).
// Usage: mono servers.exe licenca|atualizacao|saas|monitoramento|backend|middleware|cep|regimento|documentos|smtp|google [bucket...]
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
            case "cep": { var s = new servers.CepServidor(); servidor = s; endereco = s.Url; break; }
            case "regimento": { var s = new servers.RegimentoServidor(); servidor = s; endereco = s.Url + "v1/"; break; }
            case "documentos": { var s = new servers.DocumentosServidor(); servidor = s; endereco = s.Url + "WsControleDocumentos.asmx"; break; }
            case "google": { var s = new servers.GoogleStorageServidor(args.Skip(1).ToArray()); servidor = s; endereco = s.Url + "storage/v1/"; break; }
            case "smtp": { var s = new servers.SmtpServidor(); servidor = s; endereco = "127.0.0.1:" + s.Porta; break; }
            default:
                Console.Error.WriteLine("usage: servers.exe licenca|atualizacao|saas|monitoramento|backend|middleware|cep|regimento|documentos|smtp|google [bucket...]");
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
