/*
 * Checks that TestarEmail, given no typed password (null), reads the saved encrypted password of
 * account 4 from glbContaEmail. It logs in with that password on the local SMTP server and sends a
 * test message to the given address.
 */
using System.Linq;
using servers;
using SolvaDex;
using Xunit;

namespace SyvaVia.Tests
{
    // Administração do gerenciador de processos: teste da conta de e-mail gravada (senha salva)
    // contra o servidor SMTP local.
    public class GerenciadorProcessosTests
    {
        [Fact]
        public void TestarEmail_sem_senha_digitada_usa_a_senha_salva_da_conta()
        {
            using (var banco = new BancoStandIn())
            using (var smtp = new SmtpServidor())
            {
                banco.Resposta("glbContaEmail", new[] { "senha" }, new object[] { CryptorEngine.Encrypt("s3nha-salva", true) });

                // After the account id come the host, the port, two false flags, the username, a
                // null password and the recipient.
                new ContaEmail_SigadmProcessos().TestarEmail(4, "127.0.0.1", smtp.Porta, false, false, "processos", null, "processos@administradora.example");

                var recebida = smtp.Mensagens.Single();
                Assert.Equal("processos", recebida.Usuario);
                Assert.Equal("s3nha-salva", recebida.Senha);
                Assert.Equal(new[] { "processos@administradora.example" }, recebida.Destinatarios);
                Assert.Contains("Subject: SIGADM Processos - Teste de envio de email", recebida.Conteudo);
                // The saved password is read with a parameterized select keyed on the account id,
                // @p_id=4.
                Assert.Contains("SQL Select senha from glbContaEmail where id = @p_id | @p_id=4", banco.Comandos());
            }
        }
    }
}
