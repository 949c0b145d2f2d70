/*
 * Sends a two-factor access code by e-mail through a local SMTP server, using the account returned
 * by GLBSP_USUARIOS_EMAIL_LISTA. The code must then pass ValidarA2FPIN, and any other code must
 * fail.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using servers;
using Xunit;

namespace SyvaVia.Tests
{
    // Código de acesso de dois fatores enviado por e-mail (conta padrão, servidor SMTP local) e validado.
    public class CodigoEmailA2FTests
    {
        [Fact]
        public void Codigo_enviado_por_email_e_aceito_e_outro_codigo_e_recusado()
        {
            using (var banco = new BancoStandIn())
            using (var smtp = new SmtpServidor())
            {
                UsuariosTests.Usuario(banco, DBNull.Value);
                banco.Resposta("GLBSP_USUARIOS_EMAIL_LISTA", new[] { "email", "nome", "username", "senha", "smtp", "porta", "ssl", "tls" },
                    new object[] { "sistema@administradora.example", "Sistema", "", "", "127.0.0.1", smtp.Porta.ToString(), "False", "False" });

                var a2f = new UsuarioA2F("maria");
                a2f.EnviarEmailCodigoAcesso();

                var recebida = smtp.Mensagens.Single();
                Assert.Equal(new[] { "maria@condominio.example" }, recebida.Destinatarios);
                // The code is the six digits inside the bold tag of the message body.
                string codigo = Regex.Match(recebida.Conteudo, @"<b>(\d{6})</b>").Groups[1].Value;
                Assert.Equal(6, codigo.Length);
                // The stored value is the parsed integer, so leading zeros drop: 012345 would
                // appear as 12345 followed by a space.
                Assert.Contains(banco.Comandos(), c => c.StartsWith("SQL Update GoUsuariosA2F") && c.Contains("@p_CodeEmail=" + int.Parse(codigo) + " ") && c.Contains("@p_Usuario=maria"));
                Assert.True(a2f.ValidarA2FPIN(codigo));
                // Adding one modulo a million and padding to six digits always yields a different
                // code; 999999 wraps to 000000.
                Assert.False(a2f.ValidarA2FPIN(((int.Parse(codigo) + 1) % 1000000).ToString("D6")));
            }
        }
    }
}
