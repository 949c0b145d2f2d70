/*
 * Checks that outgoing mail takes its SMTP account from the row GLBSP_USUARIOS_EMAIL_LISTA returns
 * and reaches SmtpServidor, a local SMTP server that keeps each received message with its sender,
 * recipients, login and raw content. Each test registers that row on BancoStandIn before sending,
 * because the account is looked up during the send. It then inspects both the received message and
 * the commands the database recorded.
 */
using System.Linq;
using System.Net.Mail;
using servers;
using SolvaDex;
using Xunit;

namespace SyvaVia.Tests
{
    // E-mail enviado por SmtpClientEx com a conta do usuário lida do banco, recebido pelo servidor
    // SMTP local (stand-in), que guarda a mensagem.
    public class EmailTests
    {
        [Fact]
        public void Enviar_usa_a_conta_smtp_do_usuario_e_entrega_a_mensagem()
        {
            using (var banco = new BancoStandIn())
            using (var smtp = new SmtpServidor())
            {
                // The password column holds the encrypted value, and the server later expects the
                // plain one, so the send has to decrypt it. The port is SmtpServidor's own
                // listening port, given as text.
                banco.Resposta("GLBSP_USUARIOS_EMAIL_LISTA", new[] { "email", "nome", "username", "senha", "smtp", "porta", "ssl", "tls" },
                    new object[] { "maria@condominio.example", "Maria Souza", "maria", CryptorEngine.Encrypt("segredo", false), "127.0.0.1", smtp.Porta.ToString(), "False", "False" });
                var mensagem = new MailMessage();
                mensagem.To.Add("sindico@condominio.example");
                mensagem.Subject = "Balancete de novembro";
                mensagem.Body = "Segue o balancete.";

                // Enviar looks up the account of the username passed here, which is why the
                // recorded lookup carries @p_USUARIO with that name and @p_CONTROLE=True.
                new SmtpClientEx().Enviar(mensagem, "maria");

                // Single fails on zero or on several messages, so this one call must produce
                // exactly one delivery.
                var recebida = smtp.Mensagens.Single();
                Assert.Equal("maria@condominio.example", recebida.Remetente);
                Assert.Equal(new[] { "sindico@condominio.example" }, recebida.Destinatarios);
                Assert.Equal("maria", recebida.Usuario);
                Assert.Equal("segredo", recebida.Senha);
                Assert.Contains("Subject: Balancete de novembro", recebida.Conteudo);
                Assert.Contains("Segue o balancete.", recebida.Conteudo);
                Assert.Contains("EXEC GLBSP_USUARIOS_EMAIL_LISTA | @p_USUARIO=maria | @p_CONTROLE=True", banco.Comandos());
            }
        }

        [Fact]
        public void EnviarErro_manda_o_erro_pela_conta_padrao_a_cada_destinatario_do_suporte()
        {
            using (var banco = new BancoStandIn())
            using (var smtp = new SmtpServidor())
            {
                // Registers this database and system code 85 in Configuracao before EnviarErro
                // runs; the first test does not do this.
                Configuracao.Banco(banco, 85);
                // The username and password columns are empty, so the default account sends
                // without logging in; the Assert.Null on Usuario below relies on this.
                banco.Resposta("GLBSP_USUARIOS_EMAIL_LISTA", new[] { "email", "nome", "username", "senha", "smtp", "porta", "ssl", "tls" },
                    new object[] { "sistema@administradora.example", "Sistema", "", "", "127.0.0.1", smtp.Porta.ToString(), "False", "False" });

                // The last argument is a single comma-separated string. The assertion below
                // expects it split into two recipients, with the space after the comma removed.
                new ErrorProcess().EnviarErro("maria", "Falha ao gravar o condomínio 12", "Cadastro de condomínios", "cadastro.aspx", "suporte@talnevan.example, dev@talnevan.example");

                var recebida = smtp.Mensagens.Single();
                Assert.Equal("sistema@administradora.example", recebida.Remetente);
                Assert.Equal(new[] { "suporte@talnevan.example", "dev@talnevan.example" }, recebida.Destinatarios);
                Assert.Null(recebida.Usuario);
                Assert.Contains("Falha ao gravar o condom", recebida.Conteudo);
                // The default account is requested with an empty username and @p_CONTROLE=False,
                // the opposite flag to the per-user lookup in Enviar.
                Assert.Contains("EXEC GLBSP_USUARIOS_EMAIL_LISTA | @p_USUARIO= | @p_CONTROLE=False", banco.Comandos());
            }
        }
    }
}
