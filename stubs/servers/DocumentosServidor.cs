// Stand-in for the document storage web service WsControleDocumentos (SOAP, namespace
// http://documents.example/webservices/), for tests and runs on 127.0.0.1; the system parameter
// WEBSERVICE_DOCTOS points 003's Catalogo_Documentos here. It keeps each file it receives under
// client identification, catalogue and file name, and answers from them: ArquivoParaDisco stores
// ("OK", or an error text when the file exists and Substituir is false), ArquivoParaByteID returns
// the bytes (nothing when absent), ArquivoExiste tells whether it is stored, ArquivoExcluir removes it.
using System;
using System.Collections.Generic;

namespace servers
{
    public partial class DocumentosServidor : ServidorHttp
    {
        public const string Ns = "http://documents.example/webservices/";

        /// <summary>Files by "client|catalogue|name".</summary>
        public readonly Dictionary<string, byte[]> Arquivos = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        public static string Chave(string cliente, string catalogo, string nome)
        {
            return (cliente ?? "") + "|" + decimal.Parse(catalogo, System.Globalization.CultureInfo.InvariantCulture) + "|" + nome;
        }

        protected override Resposta Tratar(Requisicao r)
        {
            var p = r.Parametros;
            string cliente;
            p.TryGetValue("IdentifCliente", out cliente);
            lock (Arquivos)
            {
                switch (r.Operacao)
                {
                    case "ArquivoParaDisco":
                        {
                            string chave = Chave(cliente, p["Id_Catalogo"], p["Nome"]);
                            if (Arquivos.ContainsKey(chave) && p["Substituir"] != "true")
                                return RespostaSoap(Ns, r.Operacao, "Arquivo " + p["Nome"] + " já existe no catálogo " + p["Id_Catalogo"]);
                            Arquivos[chave] = Convert.FromBase64String(p["Arquivo"]);
                            return RespostaSoap(Ns, r.Operacao, "OK");
                        }
                    case "ArquivoParaByteID":
                        {
                            byte[] conteudo;
                            Arquivos.TryGetValue(Chave(cliente, p["Id_Catalogo"], p["Id"] + p["Extensao"]), out conteudo);
                            return RespostaSoap(Ns, r.Operacao, conteudo);
                        }
                    case "ArquivoExiste":
                        return RespostaSoap(Ns, r.Operacao, Arquivos.ContainsKey(Chave(cliente, p["Id_Catalogo"], p["Id"] + p["Extensao"])));
                    case "ArquivoExcluir":
                        return RespostaSoap(Ns, r.Operacao, Arquivos.Remove(Chave(cliente, p["Id_Catalogo"], p["Arquivo"])) ? "OK" : "Arquivo " + p["Arquivo"] + " não encontrado");
                    default:
                        return FalhaSoap("Operação não disponível: " + r.Operacao);
                }
            }
        }
    }
}
