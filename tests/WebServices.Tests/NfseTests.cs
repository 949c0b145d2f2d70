using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using GarviRix.Tests;
using Xunit;

namespace WebServices.Tests
{
    /// <summary>Sending an RPS lot through wsTalsaRia: GerarNfse built with the service address reads the RPS and records the lot through the service.</summary>
    public class NfseTests
    {
        /// <summary>GerarNfse as frmExportacaoDados builds it (service address), with the certificate already chosen.</summary>
        private class GerarNfsePorServico : GerarNfse
        {
            public GerarNfsePorServico(AmbienteNfse a, string url)
                : base(AmbienteNfse.Empresa, null, null, null, null, "operador", a.StringConexao, url, SolvaDex.CryptorEngine.Encrypt("segredo", true), "", "/", "operador", "cliente1")
            {
                _Certificado = a.Certificado;
            }
        }

        [Fact]
        public void Lote_de_rps_gerado_pelo_servico_e_enviado_e_gravado()
        {
            using (AmbienteNfse a = new AmbienteNfse())
            {
                a.Empresa_(3548807);
                a.Notas(15, new[] { "101", "CLIENTE UM LTDA", "22333444000155", "150,00", "Consultoria em sistemas" });
                using (Servicos ws = new Servicos(s =>
                {
                    foreach (string arquivo in Directory.GetFiles(a.Pasta, "*.xml"))
                        File.Copy(arquivo, Path.Combine(s.Dados, Path.GetFileName(arquivo)), true);
                    // Through the service the provider's address is a parameter value (key, value) of system 89.
                    s.Resposta("NFSSP_PARAMSISTEMA_VALOR_LISTA", Servicos.Tabela("param", new[] { "chave", "valor" }, new[] { typeof(string), typeof(string) },
                        new object[] { "WEBSERVICE_GINFES", FenvaNor.CryptorEngine.Encrypt(a.Servidor.Url + "ginfes", true) }));
                }))
                {
                    string retorno = new GerarNfsePorServico(a, ws.Url).Gerar_Nfse();

                    Assert.Contains("Protocolo: ", retorno);
                    Assert.Contains(a.Servidor.Requisicoes, r => r.Operacao == "RecepcionarLoteRpsV3" && r.Parametros.Last().Contains("CLIENTE UM LTDA"));
                    string log = ws.Comandos();
                    Assert.Contains("EXEC NFSSP_EXPORTACAO_DADOS_LISTA", log);
                    Assert.Contains("EXEC NFSSP_LOTESRPS_OPERACAO | @p_TP=I", log);
                    Assert.Contains("@p_LISTA_RPS=101", log);
                }
            }
        }
    }
}
