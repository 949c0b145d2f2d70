/*
 * Checks the SyraNor Utility helpers and the classes that reach the database through the web
 * service. Amount in words, folder removal, accent detection and CPF/CNPJ validation run locally.
 * The licence, log and cheque tests first connect a Servicos instance, then assert on its command
 * log and registered answers. PegaUrlSAAS is served by a local HTTP listener that answers its two
 * calls in turn.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using SyraNor;
using WebServices.Tests;
using Xunit;

namespace SyraNor.Tests
{
    // The SyraNor helpers the screens use.
    public class SyraNorTests
    {
        [Fact]
        public void Extenso_Valor_escreve_o_valor_por_extenso()
        {
            var u = new Utility();
            // 1234.56 is split into reais and centavos, with a comma after the thousands group.
            // One unit takes the singular Real and Centavo, and zero is refused with an exception.
            Assert.Equal("Um Mil, Duzentos e Trinta e Quatro Reais e Cinquenta e Seis Centavos", u.Extenso_Valor(1234.56M));
            Assert.Equal("Um Real e Um Centavo", u.Extenso_Valor(1.01M));
            Assert.ThrowsAny<Exception>(() => u.Extenso_Valor(0M));
        }

        [Fact]
        public void Extenso_Valor_separa_os_reais_dos_centavos_de_onze_a_dezenove()
        {
            // Cents from 11 to 19 are a single word, Quinze, not ten plus five.
            Assert.Equal("Um Real e Quinze Centavos", new Utility().Extenso_Valor(1.15M));
        }

        [Fact]
        public void RemoveDiretorio_apaga_as_pastas_do_caminho_que_casam_com_o_nome()
        {
            string pasta = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(pasta, "joao_1", "sub"));
            Directory.CreateDirectory(Path.Combine(pasta, "joao_2"));
            Directory.CreateDirectory(Path.Combine(pasta, "maria_1"));
            try
            {
                // The pattern matches folder names. Both matching folders must go, the non-empty
                // one included, and the third must stay.
                new Utility().RemoveDiretorio(pasta, "joao*");

                Assert.Equal(new[] { "maria_1" }, Directory.GetDirectories(pasta).Select(Path.GetFileName).ToArray());
            }
            finally
            {
                // Cleanup runs even when an assertion fails.
                Directory.Delete(pasta, true);
            }
        }

        [Fact]
        public void ExisteAcento_acha_uma_letra_acentuada_entre_as_simples()
        {
            // One word with ç and ã is enough.
            Assert.True(new Utility().ExisteAcento("Conceição"));
        }

        [Fact]
        public void ValidarCpfCnpj_confere_os_digitos_pelo_tipo_de_pessoa()
        {
            var u = new Utility();
            // 'F' checks a CPF. For 529.982.247-2x the first check digit is 295 × 10 mod 11 = 2
            // and the second is 347 × 10 mod 11 = 5, so -25 passes and -24 fails.
            Assert.True(u.ValidarCpfCnpj("529.982.247-25", 'F'));
            Assert.False(u.ValidarCpfCnpj("529.982.247-24", 'F'));
            // All-equal digits yield valid check digits, 1 and 1, yet must still be refused.
            Assert.False(u.ValidarCpfCnpj("111.111.111-11", 'F'));
            Assert.True(u.ValidarCpfCnpj("11.222.333/0001-81", 'J'));
            Assert.False(u.ValidarCpfCnpj("11.222.333/0001-80", 'J'));
            // Type 'X' fails even a valid CNPJ. With no type given, the same CNPJ without
            // punctuation passes.
            Assert.False(u.ValidarCpfCnpj("11.222.333/0001-81", 'X'));
            Assert.True(u.ValidarCpfCnpj("11222333000181"));
        }

        [Fact]
        public void Licenca_sem_parametros_recusa_todos_os_modulos()
        {
            using (var ws = new Servicos())
            {
                // Licence, log and cheque calls go through the connected service, so the
                // connection comes first.
                ws.Conectar("joao", "SIGADM", "cliente01");

                var licenca = new Licenca(85);
                licenca.LeLicenca();

                // The licence keys are read through wsTalsaRia.ListaParametrosValor → ParamSistema.
                string log = ws.Comandos();
                Assert.Contains("EXEC CNDSP_PARAMSISTEMA_VALOR_LISTA", log);
                Assert.Contains("'TELMERIX8510'", log);
                // With no parameter answer registered, every module flag is false and the licensee
                // is empty.
                Assert.False(licenca.Condominioweb);
                Assert.False(licenca.Imovelweb);
                Assert.False(licenca.Gominio);
                Assert.Equal("", licenca.LicenciadoPara);
            }
        }

        [Fact]
        public void GoLOG_Gravar_envia_o_registro_ao_wsTalsaRia()
        {
            // The log procedure answers with an int p_ID of 7, which Gravar must return.
            using (var ws = new Servicos(s => s.Resposta("GLB_LOG_OPERACAO",
                Servicos.Tabela("Retorno", new[] { "p_ID" }, new[] { typeof(int) }, new object[] { 7 }))))
            {
                ws.Conectar("joao", "SIGADM", "cliente01");

                int id = new GoLOG().Gravar(true, 50, "joao", "ADM@ModeloCheque", 'U', "<b>antes</b>", "depois");

                Assert.Equal(7, id);
                string log = ws.Comandos();
                Assert.Contains("EXEC GLB_LOG_OPERACAO | @P_SISTEMA=50 | @P_USUARIO=joao | @P_FUNCAO=ADM@ModeloCheque | @P_OPERACAO=U", log);
                Assert.Contains("depois", log);
            }
        }

        [Fact]
        public void ImprimirCheque_sem_modelo_da_conta_nem_do_banco_avisa_que_falta_o_modelo()
        {
            using (var ws = new Servicos())
            {
                ws.Conectar("joao", "SIGADM", "cliente01");
                var cheques = new DataTable();
                new GoCheque.Utility().CriaEstrutua_Tabela_Cheque(cheques);
                new GoCheque.Utility().CriaValores_Previa_Tabela_Cheque(cheques);

                // With no model registered, printing stops with that message after looking up the
                // bank code with key MODELOCHEQUE_BANCO.
                var ex = Assert.ThrowsAny<Exception>(() => new Cheque("joao", "SIGADM", ws.Url + "wsTelmerixAutentica.asmx").ImprimirCheque(341, 7, false, cheques));

                Assert.Equal("Não foi encontrado modelo de cheque para o banco no tipo de impressora selecionada.", ex.Message);
                Assert.Contains("EXEC GLBSP_PARAMSISTEMA_VALOR_LISTA | @p_CODIGO=341 | @p_CHAVE=MODELOCHEQUE_BANCO", ws.Comandos());
            }
        }

        [Fact]
        public void PegaUrlSAAS_resolve_o_endereco_do_cliente_pela_api()
        {
            // Port 0 makes the system pick a free port, which the HttpListener then takes over.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            string host = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            string corpo = null, autorizacao = null;
            using (var http = new HttpListener())
            {
                http.Prefixes.Add(host + "/");
                http.Start();
                var t = new Thread(() =>
                {
                    // Serves exactly two requests: the GET for the web API address, then the
                    // connection-info call, whose Authorization header and body are kept.
                    for (int i = 0; i < 2; i++)
                    {
                        HttpListenerContext ctx = http.GetContext();
                        string resposta;
                        if (ctx.Request.HttpMethod == "GET" && ctx.Request.Url.AbsolutePath == "/saas/cliente01/Api/urlwebapi")
                            resposta = "{\"hostwebapi\":\"" + host + "/webapi\"}";
                        else
                        {
                            // These are set before the reply goes out, so they are filled in by
                            // the time PegaUrlSAAS returns.
                            autorizacao = ctx.Request.Headers["Authorization"];
                            corpo = new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd();
                            resposta = ctx.Request.Url.AbsolutePath == "/webapi/cliente/connectioninfo"
                                ? "{\"code\":1,\"name\":\"Cliente 01\",\"urladm\":\"http://adm.local/cliente01/\"}" : "{}";
                        }
                        byte[] b = Encoding.UTF8.GetBytes(resposta);
                        ctx.Response.ContentType = "application/json";
                        ctx.Response.OutputStream.Write(b, 0, b.Length);
                        ctx.Response.Close();
                    }
                }) { IsBackground = true };
                t.Start();

                // The client code is the last path segment, cliente01, and goes out as
                // identifCliente; the result is urladm from the connection info.
                string url = Utility.PegaUrlSAAS(host + "/saas/cliente01");

                Assert.Equal("http://adm.local/cliente01/", url);
                Assert.False(string.IsNullOrWhiteSpace(autorizacao));
                Assert.Contains("identifCliente=cliente01", corpo);
            }
        }
    }
}
