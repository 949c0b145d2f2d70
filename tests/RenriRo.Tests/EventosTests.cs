using System.Linq;
using RenriRo;
using Xunit;

namespace RenriRo.Tests
{
    /// <summary>Eventos de tabela (R-1000, R-1070) e de serviços tomados (R-2010) de cada versão, montados e enviados como no processamento.</summary>
    [Collection("Reinf")]
    public class EventosTests
    {
        /// <summary>
        /// Sends one event through the same Envio.Processamento path the product uses and returns
        /// the XML the test server received. The tag names the element to sign and must also match
        /// the type the server recorded.
        /// </summary>
        private static string Enviar(AmbienteReinf amb, int evento, string tag, int? tipoEnvio = null)
        {
            var processo = amb.Processo(1, evento, null);
            processo.Tag_Assinar = tag;
            // Null leaves the send type unset. Only the R-1000 test passes a value.
            processo.Tipo_Envio = tipoEnvio;
            bool falha = false, erroChaves = false, interromper = false;
            using (var envio = new Envio(Ambiente.Testes, new PriveLin.InfoCertificado()))
            {
                envio.Processamento(processo, ref falha, ref erroChaves, ref interromper);
            }
            // Checked first so a failed run reports Exception_Msg rather than an unrelated
            // assertion about the received event.
            Assert.False(processo.Exception, processo.Exception_Msg);
            // Last() throws when the server received nothing, so an event that was never sent
            // fails here.
            var recebido = amb.Servidor.Eventos.Last();
            Assert.Equal(tag, recebido.Tipo);
            return recebido.Reinf.OuterXml;
        }

        /// <summary>RESP_PROCESSOS_APURACAO de um R-1070: operação e a linha do processo.</summary>
        private static void ApuracaoR1070(AmbienteReinf amb, string operacao, string iniValidNova, string fimValidNova)
        {
            // The apuração answer has one "operacao" row and one "processo" row. The process key
            // is fixed at type 1 and the same number; only the operation and the new validity
            // period vary. Empty strings mean the column has no value.
            amb.Resposta("RESP_PROCESSOS_APURACAO",
                AmbienteReinf.Linhas("operacao", new[] { "operacao", "remover_evento_recibo" }, operacao, ""),
                AmbienteReinf.Linhas("processo", new[] { "tpProc", "nrProc", "iniValid", "indAutoria", "ufVara", "codMunic", "idVara", "iniValid_Nova", "fimValid_Nova" },
                    "1", "12345678901234567", "2024-01", "1", "", "", "", iniValidNova, fimValidNova));
        }

        /// <summary>
        /// Runs once per layout version. In each one, the exclusion must carry only the process
        /// key: its type and number.
        /// </summary>
        [Theory]
        [InlineData("2.01.02")]
        [InlineData("2.1")]
        [InlineData("1.5")]
        [InlineData("1.4")]
        public void R1070_Exclusao_identifica_o_processo_por_tipo_e_numero(string versao)
        {
            using (var amb = new AmbienteReinf())
            {
                // Global setting read by the send, which is why the "Reinf" collection runs
                // without parallelism.
                Global.verReinfTestes = versao;
                ApuracaoR1070(amb, "D", "", "");

                string xml = Enviar(amb, 1070, "evtTabProcesso");

                Assert.Contains("<exclusao><ideProcesso>", xml);
                Assert.Contains("<tpProc>1</tpProc>", xml);
                Assert.Contains("<nrProc>12345678901234567</nrProc>", xml);
            }
        }

        [Fact]
        public void R1070_Alteracao_com_nova_validade_sem_fim()
        {
            using (var amb = new AmbienteReinf())
            {
                Global.verReinfTestes = "1.5";
                // "U" with a new start and an empty end: novaValidade must hold iniValid and no
                // fimValid element.
                ApuracaoR1070(amb, "U", "2024-06", "");

                string xml = Enviar(amb, 1070, "evtTabProcesso");

                Assert.Contains("<novaValidade><iniValid>2024-06</iniValid></novaValidade>", xml);
            }
        }

        [Theory]
        [InlineData("2.01.02")]
        [InlineData("2.1")]
        [InlineData("1.5")]
        [InlineData("1.4")]
        public void R1000_Alteracao_tipo_envio_2_com_nova_validade_sem_fim(string versao)
        {
            using (var amb = new AmbienteReinf())
            {
                Global.verReinfTestes = versao;
                amb.Resposta("RESP_PROCESSOS_APURACAO",
                    AmbienteReinf.Linhas("operacao", new[] { "operacao", "remover_evento_recibo" }, "U", ""),
                    AmbienteReinf.Linhas("contribuinte", new[] { "iniValid", "fimValid", "classTrib", "indEscrituracao", "indDesoneracao", "indAcordoIsenMulta", "indSitPJ",
                        "nmCtt", "cpfCtt", "foneFixo", "foneCel", "email", "softhouse_cnpj", "softhouse_razao_social", "softhouse_contato", "softhouse_telefone", "softhouse_email",
                        "iniValid_Nova", "fimValid_Nova" },
                        "2024-01", "", "99", "True", "0", "0", "0", "MARIA DA SILVA", "12345678909", "1133334444", "", "", "", "", "", "", "", "2024-06", ""));

                // Send type 2 is passed explicitly for the R-1000. The contribuinte row has the
                // same new start with an empty new end.
                string xml = Enviar(amb, 1000, "evtInfoContri", 2);

                Assert.Contains("<novaValidade><iniValid>2024-06</iniValid></novaValidade>", xml);
            }
        }

        [Theory]
        [InlineData("2.01.02")]
        [InlineData("2.1")]
        [InlineData("1.5")]
        [InlineData("1.4")]
        public void R2010_Retencao_suspensa_por_processo_envia_os_processos(string versao)
        {
            using (var amb = new AmbienteReinf())
            {
                Global.verReinfTestes = versao;
                // Suspended retention: the retPrinc and retAdic rows cite the same process number.
                // Their amounts, 110.00 and 20.00, equal the not-retained totals vlrTotalNRetPrinc
                // and vlrTotalNRetAdic in the event row, and vlrRetencao is 0.00.
                amb.Resposta("RESP_PROCESSOS_APURACAO",
                    AmbienteReinf.Linhas("operacao", new[] { "operacao", "remover_evento_recibo" }, "I", ""),
                    AmbienteReinf.Linhas("evento", new[] { "nrRecibo", "perApur", "tpInscEstab", "nrInscEstab", "indObra", "cnpjPrestador", "vlrTotalBruto", "vlrTotalBaseRet",
                        "vlrTotalRetPrinc", "vlrTotalRetAdic", "vlrTotalNRetPrinc", "vlrTotalNRetAdic", "indCPRB" },
                        "", "2024-03", "1", AmbienteReinf.NrInscArquivo, "0", "44555666000177", "1000.00", "1000.00", "0.00", "0", "110.00", "20.00", "0"),
                    AmbienteReinf.Linhas("nfs", new[] { "serie", "numDocto", "dtEmissaoNF", "vlrBruto", "obs", "tpServico", "vlrBaseRet", "vlrRetencao", "vlrRetSub", "vlrNRetPrinc",
                        "vlrServicos15", "vlrServicos20", "vlrServicos25", "vlrAdicional", "vlrNRetAdic" },
                        "1", "101", "2024-03-10", "1000.00", "", "100000001", "1000.00", "0.00", "0", "110.00", "0", "0", "0", "0", "20.00"),
                    AmbienteReinf.Linhas("retPrinc", new[] { "tpProcRetPrinc", "nrProcRetPrinc", "codSuspPrinc", "valorPrinc" }, "2", "00012345620244036100", "1234567", "110.00"),
                    AmbienteReinf.Linhas("retAdic", new[] { "tpProcRetAdic", "nrProcRetAdic", "codSuspAdic", "valorAdic" }, "2", "00012345620244036100", "1234567", "20.00"));

                string xml = Enviar(amb, 2010, "evtServTom");

                // Both process numbers must reach the XML, the principal one and the additional
                // one.
                Assert.Contains("<nrProcRetPrinc>00012345620244036100</nrProcRetPrinc>", xml);
                Assert.Contains("<nrProcRetAdic>00012345620244036100</nrProcRetAdic>", xml);
            }
        }
    }
}
