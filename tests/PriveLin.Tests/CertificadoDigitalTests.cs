/*
 * Covers CertificadoDigital in three areas. Store lookups by name and serial must match the
 * certificate made by CertificadoTeste. Registry lookups and changes go through answer files
 * written with BancoStandIn, and the command log shows the SQL sent. Selection through the
 * CertStorageUI form is driven by reflection on its private controls. Each test writes only the
 * answers it needs: with no answer for the registry table, a certificate present in the store is
 * still refused. The static InfoCertificadoUI is cleared around the form test because it outlives
 * the form.
 */
using System;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SolvaDex;
using Xunit;

namespace PriveLin.Tests
{
    // Selecting a certificate (store by name / serial, registry) and the registry through the SQL Server stand-in;
    // the A3 picker CertStorageUI under Xvfb.
    [Collection("certificado")]
    public class CertificadoDigitalTests
    {
        readonly CertificadoTeste _c;
        /// <summary>
        /// These are the columns of the GLBSP_CERTIFICADOS_LISTA answer, used by both the listing
        /// test and the form test.
        /// </summary>
        static readonly string[] ColunasCadastro = { "id", "nome", "tipo_cert", "vencimento_cert", "vencimento_proc", "em_uso", "solicitaSenha", "senha" };

        public CertificadoDigitalTests(CertificadoTeste c)
        {
            _c = c;
        }

        [Fact]
        public void SelecionarPorNome_IdentificaNoCadastro()
        {
            using (var banco = new BancoStandIn())
            {
                // The registry row for the test certificate: id 7, type A1, solicitaSenha "0".
                banco.Resposta("tb_Certificados_Digitais", new[] { "id", "nome", "tipo_cert", "solicitaSenha", "senha" },
                               new object[] { "7", CertificadoTeste.Nome, "A1", "0", "" });
                // With false as the last argument the lookup also goes through the registry, as
                // the SELECT in the command log shows.
                var cd = new CertificadoDigital(banco.StringConexao, 85, false);

                // Only the start of the name is given, yet InfoCertificado and the logged query
                // use the full CertificadoTeste.Nome.
                var cert = cd.SelecionarPorNome("EMPRESA TESTE PRIVELIN");

                Assert.Equal(_c.Certificado.Thumbprint, cert.Thumbprint);
                Assert.Equal(7, cd.InfoCertificado.Id);
                Assert.Equal(CertificadoTeste.Nome, cd.InfoCertificado.Nome);
                Assert.Equal(TipoCertificado.A1, cd.InfoCertificado.Tipo);
                Assert.True(cd.InfoCertificado.CadastradoAplicacaoWeb);
                Assert.Contains(banco.Comandos(), l => l.StartsWith("SQL SELECT") && l.EndsWith("| @p_ID=0 | @p_NOME=" + CertificadoTeste.Nome));

                // by serial number, without the registry
                var porSerie = new CertificadoDigital(banco.StringConexao, 85, true).SelecionarPorNroSerie(_c.Certificado.SerialNumber);
                Assert.Equal(_c.Certificado.Thumbprint, porSerie.Thumbprint);
            }
        }

        [Fact]
        public void CertificadoForaDoCadastroNaoEhAceito()
        {
            using (var banco = new BancoStandIn())
            {
                // No answer file is written, so the registry returns nothing for the name.
                var cd = new CertificadoDigital(banco.StringConexao, 85, false);

                Assert.False(cd.VerificaExistenciaPorNome(CertificadoTeste.Nome));
                // The exact type Exception is required here, since Assert.Throws fails on a
                // subclass.
                var ex = Assert.Throws<Exception>(() => cd.SelecionarPorNome(CertificadoTeste.Nome));
                Assert.Contains("não encontrado na aplicação web", ex.Message);
            }
        }

        [Fact]
        public void Cadastro_InsereAlteraExcluiLista()
        {
            using (var banco = new BancoStandIn())
            {
                // The p_ID_OUT of 57 is what CadastroInserir must return.
                banco.Resposta("GLBSP_CERTIFICADOS_OPERACAO", new[] { "p_ID_OUT" }, new object[] { "57" });
                banco.Resposta("GLBSP_CERTIFICADOS_LISTA", ColunasCadastro,
                               new object[] { "57", "TOKEN A3 EMPRESA", "A3", "2030-12-31", "2030-12-31", "0", "1", "" });
                var cd = new CertificadoDigital(banco.StringConexao, 85);

                int id = cd.CadastroInserir(2, 11222333000181m, "TOKEN A3 EMPRESA", "A3", new DateTime(2030, 12, 31), true, null, false, false, null, true, null, 1, false, null, "obs");
                cd.CadastroAlterar(57, 2, 11222333000181m, "TOKEN A3 EMPRESA", "A3", new DateTime(2030, 12, 31), false, "x", false, false, null, true, null, false, null, "obs");
                cd.CadastroExcluir(57, 85);
                DataTable lista = cd.Listar("A3", null, 85);

                Assert.Equal(57, id);
                Assert.Equal("TOKEN A3 EMPRESA", lista.Rows[0]["nome"]);
                string[] comandos = banco.Comandos();
                // Each OPERACAO log line is split on " | ", and field 1 holds the operation. For
                // example, "EXEC GLBSP_CERTIFICADOS_OPERACAO | @p_OP=I | …" gives "I". The
                // expected order I, U, D follows the order of the calls.
                Assert.Equal(new[] { "I", "U", "D" }, comandos.Where(l => l.StartsWith("EXEC GLBSP_CERTIFICADOS_OPERACAO"))
                                                              .Select(l => l.Split(new[] { " | " }, StringSplitOptions.None)[1].Replace("@p_OP=", "")));
                Assert.Contains("@p_NOME=TOKEN A3 EMPRESA", comandos.First(l => l.StartsWith("EXEC GLBSP_CERTIFICADOS_OPERACAO")));
                Assert.Contains(comandos, l => l.StartsWith("EXEC GLBSP_CERTIFICADOS_OPERACAO") && l.Contains("@p_OP=D") && l.Contains("@p_SISTEMA=85"));
                Assert.Contains(comandos, l => l.StartsWith("EXEC GLBSP_CERTIFICADOS_LISTA") && l.Contains("@p_TIPO_CERT=A3") && l.Contains("@p_SISTEMA=85"));
            }
        }

        /// <summary>
        /// Reads a private instance field of CertStorageUI by name. If no field has that name,
        /// GetField returns null and the call throws.
        /// </summary>
        static T Campo<T>(object form, string nome)
        {
            return (T)typeof(CertStorageUI).GetField(nome, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        [Fact]
        public void CertStorageUI_ListaOsA3DoCadastroESelecionaComOPinGuardado()
        {
            using (var banco = new BancoStandIn())
            {
                // The PIN is stored encrypted in the "senha" column of the ALFA row, whose
                // solicitaSenha is "0". The BETA row asks for a PIN and has none stored.
                string pin = CryptorEngine.Encrypt("1234", true);
                banco.Resposta("GLBSP_CERTIFICADOS_LISTA", ColunasCadastro,
                               new object[] { "31", "TOKEN A3 ALFA", "A3", "2030-12-31", "2030-12-31", "0", "0", pin },
                               new object[] { "32", "TOKEN A3 BETA", "A3", "2030-06-30", "2030-06-30", "0", "1", "" });
                // InfoCertificadoUI is static, so it is cleared before and after the test to keep
                // the selection from leaking into other tests.
                CertificadoDigital.InfoCertificadoUI = null;

                using (var ui = new CertStorageUI(banco.StringConexao, 85))
                {
                    // Show followed by DoEvents lets the form's load handling run, so the list is
                    // filled before it is read.
                    ui.Show();
                    Application.DoEvents();
                    var lista = Campo<ListBox>(ui, "listCertificados");
                    Assert.Equal(new[] { "TOKEN A3 ALFA", "TOKEN A3 BETA" }, lista.Items.Cast<string>());

                    // Selecting ALFA must put the decrypted PIN "1234" in txtPIN.
                    lista.SelectedIndex = lista.Items.IndexOf("TOKEN A3 ALFA");
                    Application.DoEvents();
                    Assert.Equal("1234", Campo<TextBox>(ui, "txtPIN").Text);
                    // The selection is stored in the static InfoCertificadoUI, so it can still be
                    // read after the form is disposed.
                    Campo<Button>(ui, "btnSelecionar").PerformClick();
                    Application.DoEvents();
                }

                var info = CertificadoDigital.InfoCertificadoUI;
                Assert.Equal(31, info.Id);
                Assert.Equal("TOKEN A3 ALFA", info.Nome);
                Assert.Equal(TipoCertificado.A3, info.Tipo);
                // Solicitar_PIN mirrors solicitaSenha "0", and the PIN stays encrypted until it is
                // decrypted here.
                Assert.False(info.Solicitar_PIN);
                Assert.Equal("1234", CryptorEngine.Decrypt(info.PIN, true));
                CertificadoDigital.InfoCertificadoUI = null;
            }
        }
    }
}
